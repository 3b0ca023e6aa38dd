/*
 * Integration tests that drive FrmATDImport.aspx over HTTP at the SITE base address and check the
 * SQLite file named by DB with the sqlite3 tool. Pages are read and posted back through regular
 * expressions over their HTML. Each test uses its own entry number and session ID, so each works
 * on its own entry's rows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public class PageTests {
    static readonly HttpClient Client = new HttpClient { BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE")) };
    static string Roc(DateTime date) => (date.Year - 1911) + date.ToString("'/'MM'/'dd");

    static string Url(int aceNo) => $"FrmATDImport.aspx?aceYear=115&aceNo={aceNo}&SessionID=S{aceNo}";

    static Task<string> Open(int aceNo) => Client.GetStringAsync(Url(aceNo));

    // Posts the page back as a browser does: its hidden and text fields, then the given ones.
    static async Task<string> Post(int aceNo, string page, params (string, string)[] fields) {
        // Only inputs whose type attribute comes first are picked up; duplicate names would make
        // ToDictionary throw.
        var form = Regex.Matches(page, "<input type=\"(?:hidden|text)\"[^>]*>")
            .ToDictionary(m => Attr(m.Value, "name"), m => Attr(m.Value, "value"));
        foreach (var (name, value) in fields)
            form[name] = value;
        var response = await Client.PostAsync(Url(aceNo), new FormUrlEncodedContent(form));
        return await response.Content.ReadAsStringAsync();
    }

    static string Attr(string tag, string name) => Regex.Match(tag, name + "=\"([^\"]*)\"").Groups[1].Value;

    /// <summary>
    /// Record keys in page order, read from elements whose id starts with lblOTDataKey.
    /// </summary>
    static string Keys(string page) => string.Join(",", Regex.Matches(page, "lblOTDataKey\\w*\">(\\w+)<").Select(m => m.Groups[1].Value));

    static (string, string) Tick(string page, string key) =>
        (Regex.Match(page, "name=\"([^\"]+)\" />\\s*<span[^>]*>" + key + "<").Groups[1].Value, "on");

    static string Options(string page, string id) {
        var list = Regex.Match(page, "name=\"" + id + "\".*?</select>", RegexOptions.Singleline).Value;
        // Value:text pairs joined by |, the first being the blank placeholder option.
        return string.Join("|", Regex.Matches(list, "value=\"([^\"]*)\">([^<]*)<").Select(m => m.Groups[1].Value + ":" + m.Groups[2].Value));
    }

    static string Sql(string query) {
        var sqlite = Process.Start(new ProcessStartInfo("sqlite3", new[] { Environment.GetEnvironmentVariable("DB"), query }) { RedirectStandardOutput = true });
        // sqlite3 prints rows on separate lines and columns joined by |, matching the expected
        // strings.
        return sqlite.StandardOutput.ReadToEnd().Trim();
    }

    [Fact]
    public async Task OpenListsTheYearsCodesAndTheEntrysRecordsOfTheLastMonth() {
        var page = await Open(1);
        Assert.Equal(":..........................|0:　行政|A01:　　總務", Options(page, "ddltsbPlanCode"));
        Assert.Equal(":..........................|0131001:加班費|0249001:其他", Options(page, "ddltsbOutlayCode"));
        Assert.Equal(":..........................|01:[01] 加班費|02:[02] 值班費", Options(page, "ddlActPayeeKind"));
        // The default range starts one month back plus a day and ends today, both in Roc form.
        Assert.Contains("value=\"" + Roc(DateTime.Now.AddMonths(-1).AddDays(1)) + "\" name=\"txtOTSDate\"", page);
        Assert.Contains("value=\"" + Roc(DateTime.Now) + "\" name=\"txtOTEDate\"", page);
        Assert.Equal("O1,O2,O5", Keys(page));
    }

    [Theory]
    [InlineData("100/01/01", "999/12/31", "P1", "", "O4,O1,O3")]
    [InlineData("100/01/01", "999/12/31", "", "小", "O2,O3")]
    [InlineData("100/01/01", "100/12/31", "", "", "O4")]
    public async Task SearchShowsJustTheMatchingRecords(string from, string to, string code, string name, string keys) {
        var page = await Post(2, await Open(2), ("txtOTSDate", from), ("txtOTEDate", to), ("txtPayCode", code), ("txtPayName", name), ("btnSearch", "查詢"));
        Assert.Equal(keys, Keys(page));
    }

    /// <summary>
    /// Ticks each key, then sets the plan, outlay 0249001 and kind 02 and presses the confirm
    /// button.
    /// </summary>
    static Task<string> Import(int aceNo, string page, string planCode, params string[] keys) =>
        Post(aceNo, page, keys.Select(key => Tick(page, key)).Concat(new[] {
            ("ddltsbPlanCode", planCode), ("ddltsbOutlayCode", "0249001"), ("ddlActPayeeKind", "02"), ("btnReturnSelectData", "確認") }).ToArray());

    [Fact]
    public async Task ImportAddsTheTickedRecordsAfterTheEntrysHighestAndCloses() {
        var page = await Import(3, await Open(3), "A01", "O1", "O5");
        Assert.Contains("close();", page);
        // Entry 3 already held O3 as number 2, so the ticked records get 3 and 4 with the posted
        // outlay and kind.
        Assert.Equal("2|O3|A01|0131001|01|王小明\n3|O1|A01|0249001|02|王大明\n4|O5|A01|0249001|02|張三",
            Sql("SELECT nodNo, otdCode, plnPlanCode, oulOutlayCode, pekCode, otdPayName FROM ZTempActPayeeDtl WHERE aceNo = 3 ORDER BY nodNo"));
        Assert.Equal("O2", Keys(await Open(3)));
        // Exclusion is per entry: entry 2 still lists the records imported into entry 3.
        Assert.Equal("O1,O2,O3,O5", Keys(await Open(2)));
    }

    [Theory]
    [InlineData("")]
    [InlineData("0")]
    public async Task ImportWithoutALeafPlanCodeSavesNothing(string planCode) {
        var page = await Import(4, await Open(4), planCode, "O1");
        // Both the empty placeholder and 0 are refused before anything is written.
        Assert.Contains("alert('請選擇計畫科目！')", page);
        Assert.Equal("0", Sql("SELECT count(*) FROM ZTempActPayeeDtl WHERE aceNo = 4"));
    }

    [Fact]
    public async Task ImportNumbersANewEntryFromOne() {
        await Import(5, await Open(5), "A01", "O2");
        // Matches getNewNo's ifnull branch for an entry with no rows.
        Assert.Equal("1|O2", Sql("SELECT nodNo, otdCode FROM ZTempActPayeeDtl WHERE aceNo = 5"));
    }
}
