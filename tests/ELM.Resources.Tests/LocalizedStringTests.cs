using System;
using System.Globalization;
using System.Threading;
using System.Xml;
using ELM.Resources;
using Xunit;

namespace ELM.Resources.Tests
{
    public class LocalizedStringTests
    {
        private static XmlNode Node(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        [Fact]
        public void IdGivesItsStringAndFormatMessageFillsIt()
        {
            Assert.Equal("Close", LocalizedString.GetLocalizedStringByID("IDS_CLOSE"));
            Assert.Equal("Invalid frequency: 9", LocalizedString.FormatMessage("IDS_ERROR_INVALID_FREQUENCY", 9));
            Assert.Null(LocalizedString.GetLocalizedStringByID("IDS_NO_SUCH_ID"));
        }

        [Fact]
        public void TntStringPeersGiveEachCultureAndFallBackToEnglish()
        {
            LocalizedString ls = new LocalizedString(Node(
                "<NAME><TNTSTRING culture=\"en\">Agents</TNTSTRING><TNTSTRING culture=\"de\">Agenten</TNTSTRING></NAME>"));
            Assert.Equal("Agenten", ls.GetString("de"));
            Assert.Equal("Agents", ls.GetString("fr"));
            Assert.Equal("Agents", ls.DefaultLocalizedString);
        }

        [Fact]
        public void WithoutEnglishPeerTheFirstPeerIsEnglish()
        {
            LocalizedString ls = new LocalizedString(Node(
                "<NAME><TNTSTRING culture=\"de\">Agenten</TNTSTRING><TNTSTRING culture=\"fr\">Agents FR</TNTSTRING></NAME>"));
            Assert.Equal("Agenten", ls.DefaultLocalizedString);
        }

        [Fact]
        public void PlainNodeIsEnglishAndOtherCultureIsSkipped()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                Assert.Equal("Outages", LocalizedString.GetThreadLocalizedString(Node("<NAME>Outages</NAME>")));
                LocalizedString other = new LocalizedString(Node("<NAME culture=\"de\">Ausfälle</NAME>"));
                Assert.False(other.IsValidLocalizedString);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Fact]
        public void DuplicateCultureOrNullNodeLeavesNoStrings()
        {
            LocalizedString dup = new LocalizedString(Node(
                "<NAME><TNTSTRING culture=\"en\">A</TNTSTRING><TNTSTRING culture=\"en\">B</TNTSTRING></NAME>"));
            Assert.False(dup.IsValidLocalizedString);
            Assert.Throws<InvalidOperationException>(() => dup.GetString("en"));
            Assert.False(new LocalizedString(null).IsValidLocalizedString);
        }

        [Fact]
        public void EqualityAndOrderFollowTheEnglishString()
        {
            LocalizedString a = new LocalizedString(Node("<N>Alpha</N>"));
            LocalizedString a2 = new LocalizedString(Node("<N><TNTSTRING>Alpha</TNTSTRING><TNTSTRING culture=\"de\">Alpha DE</TNTSTRING></N>"));
            LocalizedString b = new LocalizedString(Node("<N>Beta</N>"));
            Assert.True(a == a2);
            Assert.True(a != b);
            Assert.True(a.CompareTo(b) < 0);
        }

        [Fact]
        public void NullsAreEqualAndAStringWithoutEnglishHashesAndCompares()
        {
            LocalizedString none = null;
            Assert.True(none == null);
            Assert.False(none != null);
            Assert.True(none != new LocalizedString(Node("<N>Alpha</N>")));

            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                LocalizedString de = new LocalizedString(Node("<NAME culture=\"de\">Ausfälle</NAME>"));
                LocalizedString de2 = new LocalizedString(Node("<NAME culture=\"de\">Ausfälle</NAME>"));
                Assert.True(de.IsValidLocalizedString);
                Assert.Equal(de.GetHashCode(), de2.GetHashCode());
                Assert.Equal(0, de.CompareTo(de2));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }
    }
}
