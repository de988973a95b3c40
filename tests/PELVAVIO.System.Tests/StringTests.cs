using System;
using PELVAVIO.Utils.Extensions.EnumExtensions;
using PELVAVIO.Utils.Strings;
using Xunit;

namespace SystemTests
{
    public class StringTests
    {
        [Fact]
        public void EnumHandler_DisplayStringsGoBackToTheirValues()
        {
            Assert.Equal("Param Is Null Or Empty", EnumHandler<Result.Values>.ToDisplayString(Result.Values.ParamIsNullOrEmpty));
            Assert.Equal("Object Null Error", Result.Values.ObjectNullError.ToDisplayString());
            foreach (string display in EnumHandler<Result.Values>.ToStringList())
                Assert.Equal(display, EnumHandler<Result.Values>.ToDisplayString(EnumHandler<Result.Values>.FromDisplayString(display)));
            Assert.Equal(EnumHandler<Result.Values>.Count, EnumHandler<Result.Values>.ToStringList().Count);
        }

        [Fact]
        public void EnumHandler_UnknownNamesAndNumbersGiveTheDefault()
        {
            Assert.Equal(Result.Values.Default, EnumHandler<Result.Values>.FromDisplayString("No Such Value"));
            Assert.Equal(Result.Values.Default, EnumHandler<Result.Values>.FromInt(999));
            Assert.Equal(Result.Values.OK, EnumHandler<Result.Values>.FromInt(1));
            Assert.Equal(Result.Values.NotFound, EnumHandler<Result.Values>.FromString("notfound"));
        }

        [Fact]
        public void SqlFormatter_DoublesSingleQuotesOnce()
        {
            StringFormatterSql sql = new StringFormatterSql();
            Assert.Equal("O''Brien''''s''", string.Format(sql, "{0:sql-safe}", "O'Brien''s'"));
            Assert.Equal("it&apos;s", string.Format(sql, "{0:sqlxml-safe}", "it's"));
            Assert.Equal("it's", string.Format(sql, "{0:no-such}", "it's"));
        }

        [Fact]
        public void CsvFormatter_QuotesMasksAndClears()
        {
            StringFormatterCsv csv = new StringFormatterCsv();
            Assert.Equal("\"say \"\"hi\"\", ok\"", string.Format(csv, "{0:csv-quote}", "say \"hi\", ok"));
            string masked = string.Format(csv, "{0:csv-mask}", "\"a,b\",c");
            Assert.Equal("\"a_x2C_b\",c", masked);
            Assert.Equal("\"a,b\",c", string.Format(csv, "{0:csv-unmask}", masked));
            Assert.Equal("a b  c", string.Format(csv, "{0:csv-clearEscapes}", "a\tb\r\nc"));
        }

        [Fact]
        public void DateRangeFormatter_SetsTheRangeOfEachFunction()
        {
            StringFormatterDateRange range = new StringFormatterDateRange();
            Assert.Equal("WHERE PELVAVIOInDateRange(TimeGenerated,'LastWeek')",
                string.Format(range, "{0:PELVAVIOInDateRange,LastWeek}", "WHERE PELVAVIOInDateRange(TimeGenerated,'Hour')"));
            Assert.Equal("@WhereClause PELVAVIOInDateRange(TimeGenerated,''Today'')",
                string.Format(range, "{0:PELVAVIOInDateRange,Today}", "@WhereClause PELVAVIOInDateRange(TimeGenerated,'Hour')"));
            Assert.Equal("FN_DateFunction('ThisMonthStart') AND FN_DateFunction('ThisMonthEnd')",
                string.Format(range, "{0:FN_DateFunction,ThisMonth}", "FN_DateFunction(start) AND FN_DateFunction(end)"));
        }

        [Fact]
        public void DateRangeFormatter_LeavesTheTextOnWrongArguments()
        {
            StringFormatterDateRange range = new StringFormatterDateRange();
            string sql = "PELVAVIOInDateRange(a,b,c)";
            Assert.Equal(sql, string.Format(range, "{0:PELVAVIOInDateRange,Today}", sql));
            Assert.Equal(sql, string.Format(range, "{0:PELVAVIOInDateRange}", sql));
        }

        [Fact]
        public void HexFormatter_EscapesXmlNamesAndBack()
        {
            StringFormatterHex hex = new StringFormatterHex();
            string escaped = string.Format(hex, "{0:to-hex}", "Event ID (%)");
            Assert.Equal("Event_x0020_ID_x0020__x0028__x0025__x0029_", escaped);
            Assert.Equal("Event ID (%)", string.Format(hex, "{0:from-hex}", escaped));
        }

        [Fact]
        public void StringConverter_FindsTheSmallestTypeAndParsesNamedTypes()
        {
            object value;
            Assert.Equal(typeof(byte), StringConverter.Convert("42", out value));
            Assert.Equal(typeof(short), StringConverter.Convert("300", out value));
            Assert.Equal(typeof(bool), StringConverter.Convert("true", out value));
            Assert.Equal(typeof(string), StringConverter.Convert("hello", out value));
            Assert.Equal("hello", value);
            Assert.Equal(12, StringConverter.FromString("12", "System.Int32"));
            Assert.Null(StringConverter.FromString("twelve", "System.Int32"));
            Assert.Null(StringConverter.FromString("12", "System.Guid"));
            Assert.Equal("a_b", StringConverter.SafeFileName("a/b"));
        }
    }
}
