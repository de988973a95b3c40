// Row filters of the rowset tables. RowsetTable's context menu calls these with the value to
// filter on and the uniqueID of the cell that was clicked; each filter hides rows and can be undone.
function filterTableOf(id) {
    var element = document.getElementById(id);
    while (element && element.tagName != "TABLE") element = element.parentElement;
    return element;
}
function applyFilter(value, id, keep) {
    var table = filterTableOf(id);
    if (!table) return;
    var column = document.getElementById(id).cellIndex;
    var rows = table.tBodies[0].rows, hidden = [];
    for (var i = 0; i < rows.length; i++) {
        var cell = rows[i].cells[column];
        if (rows[i].style.display != "none" && cell && (cell.innerText.indexOf(value) >= 0) != keep) {
            rows[i].style.display = "none";
            hidden.push(rows[i]);
        }
    }
    if (!table.filterStack) table.filterStack = [];
    table.filterStack.push(hidden);
    table.activeFilters = table.filterStack.length;
}
function addFilter(value, id) { applyFilter(value, id, true); }
function excludeFilter(value, id) { applyFilter(value, id, false); }
function undoFilter(id) {
    var table = filterTableOf(id);
    if (!table || !table.filterStack || table.filterStack.length == 0) return;
    var hidden = table.filterStack.pop();
    for (var i = 0; i < hidden.length; i++) hidden[i].style.display = "";
    table.activeFilters = table.filterStack.length;
}
function clearFilters(id) {
    var table = filterTableOf(id);
    while (table && table.filterStack && table.filterStack.length > 0) undoFilter(id);
}
