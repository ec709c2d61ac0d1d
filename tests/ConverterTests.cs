using HindiDevTyper.Core;
using Xunit;

namespace Tests
{
    public class ConverterTests
    {
        [Theory]
        [InlineData("नमस्ते", "ueLrs")]   // half form
        [InlineData("भारत", "Hkkjr")]
        [InlineData("हिंदी", "fganh")]    // short i before its consonant, anusvara
        [InlineData("किताब", "fdrkc")]
        [InlineData("धन्यवाद", "/kU;okn")]
        [InlineData("कृपया", "d`i;k")]
        [InlineData("प्रेम", "izse")]     // ्र after the full consonant
        [InlineData("कर्म", "deZ")]       // reph after its syllable
        public void UnicodeAndDevLysAgreeOnTheEncoding(string unicode, string devLys)
        {
            Assert.Equal(devLys, DevLysConverter.UnicodeToDevLys(unicode));
            Assert.Equal(unicode, DevLysConverter.DevLysToUnicode(devLys));
        }

        [Theory]
        [InlineData("आर्थिक", "vkfFkZd")]          // short i before a conjunct that starts with a reph
        [InlineData("कीर्ति धर्मों", "dhfrZ /keks±")] // reph after a matra; reph with anusvara
        [InlineData("स्थिति प्रिय", "fLFkfr fiz;")]   // short i before a conjunct
        [InlineData("क्षमा मित्र ज्ञान श्री शुद्ध", "{kek fe=k Kku Jh 'kq)")]
        [InlineData("पढ़ो, गाँव? दुःख।", "i<+ks] xk¡o\\ nq%[kA")]
        public void ConjunctsSignsAndPunctuationGoBothWays(string unicode, string devLys)
        {
            Assert.Equal(devLys, DevLysConverter.UnicodeToDevLys(unicode));
            Assert.Equal(unicode, DevLysConverter.DevLysToUnicode(devLys));
        }

        [Fact]
        public void LettersWithABuiltInNuktaAreWrittenAsLetterAndNukta()
        {
            Assert.Equal("cM+k", DevLysConverter.UnicodeToDevLys("ब\u095Cा"));
        }
    }
}
