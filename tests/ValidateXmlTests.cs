/*
 * Checks that ValidateXML.TryParseXml turns each child of the root element into a DataTable row.
 * Attributes and child elements both become columns, and attribute columns carry no "@" prefix. An
 * XML declaration doesn't change the result, a single child still gives a one-row table, and a
 * root with no children gives null.
 */
using DalmeTro.Utilities;
using Xunit;

namespace Tests
{
    public class ValidateXmlTests
    {
        [Fact]
        public void RowsWithAttributesAndElementsBecomeATable()
        {
            const string xml = "<results><row id=\"1\"><name>Oslo</name></row><row id=\"2\"><name>Bergen</name></row></results>";
            var table = new ValidateXML().TryParseXml(xml);

            Assert.Equal(2, table.Rows.Count);
            Assert.True(table.Columns.Contains("id"));
            Assert.False(table.Columns.Contains("@id"));
            Assert.Equal("2", table.Rows[1]["id"]);
            Assert.Equal("Bergen", table.Rows[1]["name"]);

            var declared = new ValidateXML().TryParseXml("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + xml);
            Assert.Equal(2, declared.Rows.Count);
            Assert.Equal("Bergen", declared.Rows[1]["name"]);
        }

        [Fact]
        public void ASingleRowIsStillATable()
        {
            var table = new ValidateXML().TryParseXml("<results><row id=\"7\"><name>Tromsø</name></row></results>");

            Assert.Single(table.Rows);
            Assert.Equal("Tromsø", table.Rows[0]["name"]);
        }

        [Fact]
        public void ARootWithoutChildrenGivesNull()
        {
            // An empty root yields null instead of an empty table, so callers must check for null.
            Assert.Null(new ValidateXML().TryParseXml("<results/>"));
        }
    }
}
