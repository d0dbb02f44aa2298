/*
 * Checks text lookup and CSV parsing: Localization.GlobalStr answers in the language held in
 * StateKeeper.Instance.lang or in one passed explicitly, and CSVReader.ReadAndParse turns a CSV
 * asset into a map from key to language to text.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LocalizationTests : HostScene
    {
        [Fact]
        public void TextsComeInTheChosenLanguageAndFallBack()
        {
            // Before any language is chosen the English text comes back. With ru-RU asked for,
            // this key still comes back in English, and an unknown key comes back as the key
            // itself.
            Assert.Equal("Attack", Localization.GlobalStr("MAP_ATTACK"));
            StateKeeper.Instance.lang = "pt-BR";
            Assert.Equal("Ataque", Localization.GlobalStr("MAP_ATTACK"));
            Assert.Equal("Attack", Localization.GlobalStr("MAP_ATTACK", "en-US"));

            Assert.Equal("Attack", Localization.GlobalStr("MAP_ATTACK", "ru-RU"));
            Assert.Equal("NO_SUCH_KEY", Localization.GlobalStr("NO_SUCH_KEY"));
            // pt-BR is expected to need no special characters and ru-RU to need them, so the
            // answer follows the current value of lang.
            Assert.False(LanguageManager.Instance.DoesCurrLangUseSpecalChars());
            StateKeeper.Instance.lang = "ru-RU";
            Assert.True(LanguageManager.Instance.DoesCurrLangUseSpecalChars());
        }

        [Fact]
        public void CsvFieldsMayBeQuoted()
        {
            // Row A quotes a comma and doubled quotes, row B quotes a line break and ends with an
            // empty field, a blank line follows, and row C has no pt-BR value. The expected count
            // of 3 shows that the blank line adds no key.
            var asset = new TextAsset("KEY,en-US,pt-BR\r\nA,\"one, two\",\"um \"\"dois\"\"\"\nB,\"line\nbreak\",\n\nC,only\n");
            Dictionary<string, Dictionary<string, string>> texts = CSVReader.ReadAndParse(asset);

            Assert.Equal("one, two", texts["A"]["en-US"]);
            Assert.Equal("um \"dois\"", texts["A"]["pt-BR"]);
            Assert.Equal("line\nbreak", texts["B"]["en-US"]);
            Assert.Equal("", texts["B"]["pt-BR"]);
            Assert.False(texts["C"].ContainsKey("pt-BR"));
            Assert.Equal(3, texts.Count);
        }
    }
}
