/*
 * Scans the text of every .cs file under src for the CSV paths and language rows the code uses. It
 * adds files and rows the scan cannot see from enums and fixed ranges. Through CSVReader it then
 * asserts that each file loads with rows and that each needed cell is filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using aldaTix.Std;
using Xunit;
using Zalletix;

namespace Shephy.Tests {
	// The data files under src/Assets/Resources hold every file, row and column the code reads.
	public class DataTests {
		/// <summary>
		/// Column suffixes: the bare column name plus _en, _cn and _kr.
		/// </summary>
		static readonly string[] LANGS = { "", "_en", "_cn", "_kr" };

		/// <summary>
		/// Walks up from the test output folder to the first folder holding src/Assets. Files under
		/// obj folders are skipped, and the remaining texts are joined with no separator.
		/// </summary>
		static string Code() {
			var dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (!Directory.Exists(Path.Combine(dir.FullName, "src", "Assets"))) dir = dir.Parent;
			var src = Path.Combine(dir.FullName, "src");
			return string.Concat(Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
				.Where(f => !f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar))
				.Select(File.ReadAllText));
		}

		static List<Dictionary<string, string>> Csv(string path) {
			var csv = CSVReader.getCSV(path);
			Assert.True(csv != null && csv.Count > 0, path);
			return csv;
		}

		/// <summary>
		/// A cell counts as filled when it is present, not blank after trimming, and not exactly
		/// "0". The "0" test is untrimmed, so " 0" passes while "0" fails.
		/// </summary>
		static void Has(Dictionary<string, string> row, string what, params string[] cols) {
			Assert.True(row != null, what);
			foreach (var c in cols)
				Assert.True(row.TryGetValue(c, out var v) && v.Trim() != "" && v != "0", what + " " + c);
		}

		/// <summary>
		/// For example, Cols("name", "text") gives name, name_en, name_cn, name_kr, text, text_en,
		/// text_cn, text_kr.
		/// </summary>
		static string[] Cols(params string[] names) => names.SelectMany(n => LANGS.Select(l => n + l)).ToArray();

		[Fact]
		public void EveryCsvTheCodeLoadsIsThere() {
			// Only literal paths passed to getCSV match, so postloves0 to postloves8 are added
			// explicitly. Requiring eventCard shows that the scan matched at all.
			var files = Regex.Matches(Code(), "getCSV\\s*\\(\\s*\"([^\"]+)\"").Select(m => m.Groups[1].Value)
				.Concat(Enumerable.Range(0, 9).Select(i => "CSV/postloves" + i)).Distinct().ToList();
			Assert.Contains("CSV/eventCard", files);
			foreach (var f in files) Csv(f);
		}

		[Fact]
		public void LanguageHasEveryRowTheCodeReads() {
			// Rows come from literal indices written as language[n][ or data[n][, and from every
			// DIALOG_CONSTANT value. Each canUpdateState value s of 2 or more maps to row 37 + s -
			// 2, so 2 gives 37 and 3 gives 38.
			var rows = Regex.Matches(Code(), "(?:language|data)\\[(\\d+)\\]\\s*\\[").Select(m => int.Parse(m.Groups[1].Value))
				.Concat(Enum.GetValues<DIALOG_CONSTANT>().Select(d => (int)d))
				.Concat(Enum.GetValues<canUpdateState>().Where(s => (int)s >= 2).Select(s => 37 + (int)s - 2))
				.Distinct().ToList();
			Assert.Contains(56, rows);
			var lang = Csv("CSV/language");
			foreach (var r in rows) {
				Assert.True(r < lang.Count, "language row " + r);
				Has(lang[r], "language row " + r, LANGS.Select(l => "text" + l).ToArray());
			}
			Assert.Equal("Slide the card up to use it.", lang[11]["text_en"]);
		}

		[Fact]
		public void EventCardHasEveryCardTypeWithItsSide() {
			var ec = Csv("CSV/eventCard");
			var plus = new[] { CardEvent.Type.BE_FRUITFUL, CardEvent.Type.MULTIPLY, CardEvent.Type.FILL_THE_EARTH, CardEvent.Type.DOMINION,
				CardEvent.Type.FLOURISH, CardEvent.Type.GOLDEN_HOOVES, CardEvent.Type.SHEEP_DOG, CardEvent.Type.PLANNING_SHEEP,
				CardEvent.Type.ALL_PURPOSE_SHEEP, CardEvent.Type.INSPIRATION };
			// Distinct drops repeats where enum names share a value. Every other type except EMPTY
			// needs a row whose id is its number, with name and text in all four columns. Its plus
			// cell must be "1" exactly for the ten listed types.
			foreach (var t in Enum.GetValues<CardEvent.Type>().Where(t => t != CardEvent.Type.EMPTY).Distinct()) {
				var row = CSVReader.getRaw(ec, "id", ((int)t).ToString());
				Has(row, t.ToString(), Cols("name", "text"));
				Assert.Equal(plus.Contains(t) ? "1" : "0", row["plus"]);
			}
			Has(CSVReader.getRaw(ec, "id", ((int)CardEvent.Type.PLAGUE).ToString()), "SACRIFICE's Plague", Cols("name2", "text2"));
		}

		[Fact]
		public void PostLovesHasPrologueChaptersAndEpilogue() {
			var pl = Csv("CSV/postLoves");
			Assert.Equal(9, pl.Count);
			for (int no = 0; no < 9; no++) Has(CSVReader.getRaw(pl, "no", no.ToString()), "no " + no, Cols("title"));
			for (int mode = (int)Std.GameMode.DARK_AGES; mode <= (int)Std.GameMode.RAINBOW; mode++) {
				var row = CSVReader.getRaw(pl, "id", mode.ToString());
				Has(row, "mode " + mode, Cols("title", "level", "text", "lose_text"));
				// A mode's no is one less than its id, so id 3 needs no "2".
				Assert.Equal((mode - 1).ToString(), row["no"]);
			}
		}

		[Fact]
		public void EveryStoryPageHasItsSubtitle() {
			for (int n = 0; n < 9; n++) {
				var csv = Csv("CSV/postloves" + n);
				// Only the _en, _kr and _cn texts are required here; the bare text column is not
				// checked.
				for (int id = 0; id < 3; id++) Has(CSVReader.getRaw(csv, "id", id.ToString()), "postloves" + n + " id " + id, "text_en", "text_kr", "text_cn");
			}
		}
	}
}
