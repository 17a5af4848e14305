/*
 * Tests that drive the personnel pages over HTTP through the shared Site fixture, checking both
 * the returned pages and the database. Each test seeds rows with Person, which calls Site.Sql,
 * then logs in with its own Browser. It posts each page's own form back with chosen fields and a
 * named button, and asserts on the page fields and on rows read back with Site.Sql. All tests
 * share one running site and database, so each seeds its own 编号 and department values. The helpers
 * build the posts: Open picks a department, Without leaves a field out, and PostMultipart sends a
 * file.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class PersonnelTests
{
    /// <summary>
    /// The one Site that xUnit creates for the "site" collection, handed to every test class in it.
    /// </summary>
    readonly Site site;
    public PersonnelTests(Site site) { this.site = site; }

    /// <summary>
    /// The values are written into the SQL as they stand. Every seeded person gets 男, birth date
    /// 1980-01-02, 婚否 1 and 基本工资 1000. Any extra SQL is appended after the semicolon and runs in
    /// the same sqlite3 call, which is how work-history rows are seeded.
    /// </summary>
    static void Person(string no, string dept, string name, string extra = "") =>
        Site.Sql($"INSERT INTO 人事档案 (编号,部门,姓名,性别,出生日期,婚否,基本工资) VALUES ('{no}','{dept}','{name}','男','1980-01-02 00:00:00',1,1000);{extra}");

    // GET the page and choose the department with 查询.
    static string Open(Browser b, string path, string dept) => b.Post(path, b.Get(path), ("S_部门", dept), ("Button1", "查询"));

    /// <summary>
    /// Only finds disabled when it comes after the name attribute inside the same tag.
    /// </summary>
    static bool Disabled(string page, string button) => Regex.IsMatch(page, $"name=\"{button}\"[^>]*disabled");

    /// <summary>
    /// Drops every field called name and every field being overridden, then appends the overrides.
    /// Leaving out _婚否 posts what a browser sends for an unticked box, so the saved 婚否 becomes 0.
    /// </summary>
    static string Without(Browser b, string path, string page, string name, params (string, string)[] fields) =>
        b.Post(path, Browser.Fields(page).Where(f => f.Item1 != name && !fields.Any(g => g.Item1 == f.Item1)).Concat(fields).ToList());

    // Posts the form as a browser does when it holds a file input: multipart, names in raw UTF-8.
    static string PostMultipart(Browser b, string path, string page, (string, byte[])? file, params (string, string)[] fields)
    {
        // Names given by the caller replace the same-named page fields instead of being sent
        // twice.
        var set = fields.Select(f => f.Item1).ToHashSet();
        var body = new MemoryStream();
        void Write(string s) { var bytes = Encoding.UTF8.GetBytes(s); body.Write(bytes, 0, bytes.Length); }
        // Page fields come first in page order, then the overrides, each as one part delimited by
        // the boundary B.
        foreach (var (name, value) in Browser.Fields(page).Where(f => !set.Contains(f.Item1)).Concat(fields))
            Write($"--B\r\nContent-Disposition: form-data; name=\"{name}\"\r\n\r\n{value}\r\n");
        // The tuple's first item is the form field name; the file name and content type are fixed.
        if (file is (string fileName, byte[] data))
        {
            Write($"--B\r\nContent-Disposition: form-data; name=\"{fileName}\"; filename=\"photo.jpg\"\r\nContent-Type: image/jpeg\r\n\r\n");
            body.Write(data, 0, data.Length);
            Write("\r\n");
        }
        // The closing delimiter, which ends the body.
        Write("--B--\r\n");
        var content = new ByteArrayContent(body.ToArray());
        // The boundary given here must match the B used in every delimiter written above.
        content.Headers.TryAddWithoutValidation("Content-Type", "multipart/form-data; boundary=B");
        // Stored in Last, as Browser.Get and Browser.Post do, so later checks read this response.
        b.Last = b.Http.PostAsync(path, content).Result;
        return b.Last.Content.ReadAsStringAsync().Result;
    }

    /// <summary>
    /// Resolves src against the client's BaseAddress; the response is not kept in Last.
    /// </summary>
    static (string, byte[]) Fetch(Browser b, string src)
    {
        var response = b.Http.GetAsync(src).Result;
        return (response.Content.Headers.ContentType.MediaType, response.Content.ReadAsByteArrayAsync().Result);
    }

    [Fact]
    public void EditAndSaveAPerson()
    {
        Person("T4E1", "修改部", "改前");
        var b = site.Login("admin", "admin");
        string page = Open(b, "人事档案修改.aspx", "修改部");
        Assert.Equal("T4E1", Browser.Field(page, "_编号"));
        // A stored 1980-01-02 is shown on the page with dots.
        Assert.Equal("1980.01.02", Browser.Field(page, "_出生日期"));
        page = Without(b, "人事档案修改.aspx", page, "_婚否", ("_姓名", "改后"), ("性别", "RadioButton2"), ("_出生日期", "1985.06.07"), ("_基本工资", "3210.5"), ("Button2", "修改"));
        Assert.Contains("数据提交成功", Browser.Field(page, "信息提示"));
        Assert.Equal("改后", Browser.Field(page, "_姓名"));
        // sqlite3 prints one row per line with columns joined by |. RadioButton2 was saved as 女,
        // and the dotted date was stored as 1985-06-07 00:00:00.
        Assert.Equal("改后|女|1985-06-07 00:00:00|0|3210.5", Site.Sql("SELECT 姓名,性别,出生日期,婚否,基本工资 FROM 人事档案 WHERE 编号='T4E1';")[0]);
    }

    [Fact]
    public void UploadAPhotoServeItAndRemoveIt()
    {
        Person("T4P1", "照片部", "有照片");
        var b = site.Login("admin", "admin");
        string page = Open(b, "人事档案修改.aspx", "照片部");
        // 700 bytes; the byte cast keeps i*7 modulo 256, so the data is not all one value.
        var photo = Enumerable.Range(0, 700).Select(i => (byte)(i * 7)).ToArray();
        page = PostMultipart(b, "人事档案修改.aspx", page, ("_照片1", photo), ("_姓名", "有照片甲"), ("Button2", "修改"));
        Assert.Contains("数据提交成功", Browser.Field(page, "信息提示"));
        Assert.Equal("有照片甲|700", Site.Sql("SELECT 姓名,length(照片1) FROM 人事档案 WHERE 编号='T4P1';")[0]);
        // The image tag points to a handler that serves the stored photo, fetched next and
        // compared byte for byte.
        string src = Regex.Match(page, "<img id=\"图片1\" src=\"([^\"]*)\"").Groups[1].Value;
        Assert.StartsWith("Publics/ImageFromDB.ashx?Table=", src);
        var (type, bytes) = Fetch(b, src);
        Assert.Equal("image/jpeg", type);
        Assert.Equal(photo, bytes);

        // No file is sent, and the hidden marker H_照片1 set to 已删除 asks for the photo to be
        // cleared.
        page = PostMultipart(b, "人事档案修改.aspx", page, null, ("H_照片1", "已删除"), ("Button2", "修改"));
        Assert.Contains("数据提交成功", Browser.Field(page, "信息提示"));
        // After the save the marker is reset to empty, and the column becomes NULL.
        Assert.Equal("", Browser.Field(page, "H_照片1"));
        Assert.Equal("1", Site.Sql("SELECT 照片1 IS NULL FROM 人事档案 WHERE 编号='T4P1';")[0]);
    }

    [Fact]
    public void DeleteAPersonAndShowTheOneLeft()
    {
        Person("T4D1", "删除部", "留下");
        Person("T4D2", "删除部", "删去");
        var b = site.Login("admin", "admin");
        // 末记录 moves to the last of the department's two records, T4D2.
        string page = b.Post("人事档案修改.aspx", Open(b, "人事档案修改.aspx", "删除部"), ("Button7", "末记录"));
        Assert.Equal("T4D2", Browser.Field(page, "_编号"));
        page = b.Post("人事档案修改.aspx", page, ("Button3", "删除"));
        Assert.Equal("0", Site.Sql("SELECT count(*) FROM 人事档案 WHERE 编号='T4D2';")[0]);
        // After the delete, the remaining record is shown at 页码 0.
        Assert.Equal("T4D1", Browser.Field(page, "_编号"));
        Assert.Equal("0", Browser.Field(page, "页码"));
    }

    [Fact]
    public void StepThroughADepartment()
    {
        Person("T4S1", "步进部", "一");
        Person("T4S2", "步进部", "二");
        Person("T4S3", "步进部", "三");
        var b = site.Login("admin", "admin");
        string page = Open(b, "人事档案修改.aspx", "步进部");
        Assert.Equal("T4S1", Browser.Field(page, "_编号"));
        // On the first record, 首记录 and 上一条 are disabled and 下一条 is enabled.
        Assert.True(Disabled(page, "Button4") && Disabled(page, "Button5") && !Disabled(page, "Button6"));
        page = b.Post("人事档案修改.aspx", page, ("Button6", "下一条"));
        Assert.Equal("T4S2", Browser.Field(page, "_编号"));
        Assert.False(Disabled(page, "Button5") || Disabled(page, "Button6"));
        page = b.Post("人事档案修改.aspx", page, ("Button7", "末记录"));
        Assert.Equal("T4S3", Browser.Field(page, "_编号"));
        // On the last record, 下一条 and 末记录 are disabled.
        Assert.True(Disabled(page, "Button6") && Disabled(page, "Button7"));
        page = b.Post("人事档案修改.aspx", page, ("Button5", "上一条"));
        Assert.Equal("T4S2", Browser.Field(page, "_编号"));
        page = b.Post("人事档案修改.aspx", page, ("Button4", "首记录"));
        Assert.Equal("T4S1", Browser.Field(page, "_编号"));
    }

    [Fact]
    public void LookUpByName()
    {
        Person("T4Q1", "查询甲部", "查询同名");
        Person("T4Q2", "查询乙部", "查询同名");
        var b = site.Login("admin", "admin");
        // The query page searches by 姓名, and both seeded people share it across two departments.
        string page = b.Post("人事档案查询.aspx", b.Get("人事档案查询.aspx"), ("S_姓名", "查询同名"), ("Button1", "查询"));
        Assert.Equal("T4Q1", Browser.Field(page, "_编号"));
        Assert.Equal("男", Browser.Field(page, "_性别"));
        page = b.Post("人事档案查询.aspx", page, ("Button6", "下一条"));
        Assert.Equal("T4Q2", Browser.Field(page, "_编号"));
        Assert.Equal("查询乙部", Browser.Field(page, "_部门"));
        // the name is remembered for the next visit
        page = b.Get("人事档案查询.aspx");
        Assert.Equal("查询同名", Browser.Field(page, "S_姓名"));
        // The fresh GET repeats the remembered search and shows its first match again.
        Assert.Equal("T4Q1", Browser.Field(page, "_编号"));
        page = b.Post("人事档案查询.aspx", page, ("S_姓名", "查无此人"), ("Button1", "查询"));
        // A name with no match leaves the record fields empty.
        Assert.Equal("", Browser.Field(page, "_编号"));
        Assert.Equal("", Browser.Field(page, "_姓名"));
    }

    [Fact]
    public void AddSaveAndRemoveWorkHistoryRows()
    {
        Person("T4W1", "简历部", "有简历");
        var b = site.Login("admin", "admin");
        const string path = "人事档案之工作简历.aspx";
        string page = Open(b, path, "简历部");
        // Each 增加 adds one blank row, which is why two B_ID fields follow.
        page = b.Post(path, page, ("Button8", "增加"));
        page = b.Post(path, page, ("Button8", "增加"));
        var ids = Browser.Fields(page).Where(f => f.Item1 == "B_ID").Select(f => f.Item2).ToList();
        Assert.Equal(2, ids.Count);
        var units = new Queue<string>(new[] { "甲单位", "乙单位" });
        var dates = new Queue<string>(new[] { "2001.01.01", "2002.02.02" });
        // Fills the rows' B_工作单位 and B_入职日期 fields in page order, so the first row gets 甲单位 and
        // 2001.01.01.
        var fields = Browser.Fields(page).Select(f => f.Item1 == "B_工作单位" ? (f.Item1, units.Dequeue()) : f.Item1 == "B_入职日期" ? (f.Item1, dates.Dequeue()) : f).ToList();
        // A row's B_认证 box posts that row's ID. Ticking only the second row stores 认证 0 for the
        // first and 1 for the second.
        fields.Add(("B_认证", ids[1]));
        fields.Add(("Button2", "修改"));
        page = b.Post(path, fields);
        Assert.Contains("数据提交成功", Browser.Field(page, "信息提示"));
        page = b.Post(path, page, ("_年龄", "abc"), ("Button2", "修改")); // refused: the rows stay for the next save
        Assert.Contains("年龄", Browser.Field(page, "信息提示"));
        page = b.Post(path, page, ("_年龄", "40"), ("Button2", "修改"));
        Assert.Contains("数据提交成功", Browser.Field(page, "信息提示"));
        Assert.Equal(new[] { "甲单位|2001-01-01 00:00:00|0", "乙单位|2002-02-02 00:00:00|1" }, Site.Sql("SELECT 工作单位,入职日期,认证 FROM 工作简历 WHERE 编号='T4W1' ORDER BY ID;"));

        // The ID of the 甲单位 row, posted as 关键字值 to delete it.
        string first = Site.Sql("SELECT min(ID) FROM 工作简历 WHERE 编号='T4W1';")[0];
        page = b.Post(path, page, ("关键字值", first), ("Button9", "删除"));
        Assert.Equal(new[] { "乙单位" }, Browser.Fields(page).Where(f => f.Item1 == "B_工作单位").Select(f => f.Item2));
        // A multipart post with no file must save the remaining row too.
        page = PostMultipart(b, path, page, null, ("Button2", "修改"));
        Assert.Contains("数据提交成功", Browser.Field(page, "信息提示"));
        Assert.Equal(new[] { "乙单位|1" }, Site.Sql("SELECT 工作单位,认证 FROM 工作简历 WHERE 编号='T4W1';"));
    }

    [Fact]
    public void AnUnreadableWorkHistoryDateIsRefusedAndTheStoredOneKept()
    {
        Person("T4W2", "简历日期部", "日期人", "INSERT INTO 工作简历 (编号,工作单位,入职日期,认证) VALUES ('T4W2','原单位','2003-03-03 00:00:00',0);");
        var b = site.Login("admin", "admin");
        const string path = "人事档案之工作简历.aspx";
        string page = b.Post(path, Open(b, path, "简历日期部"), ("B_入职日期", "abc"), ("Button2", "修改"));
        // The message is prefixed with the field name 入职日期.
        Assert.Contains("name=\"信息提示\" value=\"入职日期: ", page);
        Assert.Equal(new[] { "原单位|2003-03-03 00:00:00" }, Site.Sql("SELECT 工作单位,入职日期 FROM 工作简历 WHERE 编号='T4W2';"));
    }

    [Fact]
    public void TwoUsersPrintEachTheirOwnDepartmentAndName()
    {
        Person("T4U1", "甲用户部", "甲用户");
        Person("T4U2", "乙用户部", "乙用户");
        var a = site.Login("admin", "admin");
        var b = site.Login("admin", "admin");
        foreach (string p in new[] { "人事档案修改", "人事档案之工作简历" })
        {
            // Person a asks to print, then b opens another department before a reads the report.
            // The report must still show a's department, so the print state is held per session.
            a.Post(p + ".aspx", Open(a, p + ".aspx", "甲用户部"), ("Button10", "打印"));
            Open(b, p + ".aspx", "乙用户部");
            Assert.Contains("部门 甲用户部", a.Get(p + "_rpt.aspx"));
        }
        const string q = "人事档案查询.aspx";
        // The inner post searches for 甲用户, and the outer post prints that result.
        a.Post(q, a.Post(q, a.Get(q), ("S_姓名", "甲用户"), ("Button1", "查询")), ("Button10", "打印"));
        b.Post(q, b.Get(q), ("S_姓名", "乙用户"), ("Button1", "查询"));
        Assert.Contains("姓名 甲用户", a.Get("人事档案查询_rpt.aspx"));
    }

    [Fact]
    public void ReportsShowThePerson()
    {
        Person("T4R1", "报表部", "报表人", "INSERT INTO 工作简历 (编号,工作单位,入职日期,认证) VALUES ('T4R1','报表单位','1999-09-09 00:00:00',1);");
        var b = site.Login("admin", "admin");
        string page = b.Post("人事档案修改.aspx", Open(b, "人事档案修改.aspx", "报表部"), ("Button10", "打印"));
        // Printing answers with a script that opens the report page.
        Assert.Contains("window.open(\"人事档案修改_rpt.aspx\")", page);
        Assert.Contains("<td>报表人</td>", b.Get("人事档案修改_rpt.aspx"));
        // The 录入 report shows the same person, although only the 修改 page was used.
        Assert.Contains("<td>报表人</td>", b.Get("人事档案录入_rpt.aspx"));

        page = b.Post("人事档案查询.aspx", b.Get("人事档案查询.aspx"), ("S_姓名", "报表人"), ("Button1", "查询"));
        Assert.Contains("window.open(\"人事档案查询_rpt.aspx\")", b.Post("人事档案查询.aspx", page, ("Button10", "打印")));
        Assert.Contains("<td>报表人</td>", b.Get("人事档案查询_rpt.aspx"));

        page = b.Post("人事档案之工作简历.aspx", Open(b, "人事档案之工作简历.aspx", "报表部"), ("Button10", "打印"));
        Assert.Contains("window.open(\"人事档案之工作简历_rpt.aspx\")", page);
        string report = b.Get("人事档案之工作简历_rpt.aspx");
        Assert.Contains("<td>报表人</td>", report);
        // The work row's cells: unit, an empty cell, the date with dots, another empty cell, and 是
        // for 认证 1.
        Assert.Contains("<td>报表单位</td><td></td><td>1999.09.09</td><td></td><td>是</td>", report);
    }
}
