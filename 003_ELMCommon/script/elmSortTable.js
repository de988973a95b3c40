// Sorts a rowset table's body by the column of the header cell that was clicked; a second click
// on the same column reverses the order. Numbers sort as numbers, the rest as text.
function sortTable(header) {
    var table = header;
    while (table.tagName != "TABLE") table = table.parentElement;
    var body = table.tBodies[0], column = header.cellIndex, rows = [];
    for (var i = 0; i < body.rows.length; i++) rows.push(body.rows[i]);
    var descending = table.sortColumn == column && !table.sortDescending;
    rows.sort(function (a, b) {
        var x = a.cells[column] ? a.cells[column].innerText : "", y = b.cells[column] ? b.cells[column].innerText : "";
        var order = (isNaN(x) || isNaN(y)) ? (x < y ? -1 : (x > y ? 1 : 0)) : x - y;
        return descending ? -order : order;
    });
    for (var i = 0; i < rows.length; i++) body.appendChild(rows[i]);
    table.sortColumn = column;
    table.sortDescending = descending;
}
