/*
 * Exercises the attachment handlers under Publics/, the mail pages under SOA/ and the document
 * download pages. The handlers read their table, field and key names from query strings encrypted
 * with the program's own cipher, which 加密 calls by reflection from the built assembly. Some
 * handler kinds read the row key from session state that a page must set first, and As and
 * OpenPerson prepare that state. Upload posts a multipart form built from the upload page's own
 * fields, while Bytes and Body read raw response bytes so binary content, zero bytes included, is
 * compared exactly.
 */
using System.Reflection;
using Xunit;

[Collection("site")]
public class FilesMailTests
{
    readonly Site site;
    public FilesMailTests(Site site) { this.site = site; }

    /// <summary>
    /// Set on first use and reused for the rest of the run, so the assembly is loaded once.
    /// </summary>
    static MethodInfo cipher;

    // The pages' 加密(): the program's own 系统.加密, with '+' written as '_'
    static string 加密(string text)
    {
        cipher ??= Assembly.LoadFrom(Path.Combine(Site.Root, "src/bin/人力资源管理.dll")).GetType("人力资源管理.系统").GetMethod("加密");
        return ((string)cipher.Invoke(null, new object[] { text })).Replace("+", "_");
    }

    /// <summary>
    /// Builds the encrypted query: table 人事档案, file name field 附件, key column 编号, plus keyValue
    /// only for the kinds that take the key from the URL.
    /// </summary>
    static string Q(string keyValue = null) =>
        $"Table={加密("人事档案")}&Field={加密("附件")}&Key={加密("编号")}" + (keyValue == null ? "" : "&keyValue=" + 加密(keyValue));

    /// <summary>
    /// 用户标识 0 and 尝试次数 0 give an enabled account with no failed logins.
    /// </summary>
    static void User(string name, string level) =>
        Site.Sql($"INSERT INTO 系统_用户 (用户名称,用户密码,用户级别,用户标识,部门名称,部门编码,尝试次数) VALUES ('{name}','pw','{level}',0,'办公室','001',0);");

    static string Id(string subject) => Site.Sql($"SELECT ID FROM 系统_工作邮件 WHERE 主题='{subject}';")[0];

    Browser As(string user)
    {
        var b = site.Login(user, user == "admin" ? "admin" : "pw");
        b.Get("Menu/SubMenu.aspx"); // a menu page sets Session pageTitle, which the attachment handlers check
        return b;
    }

    static void Upload(Browser b, string path, string name, byte[] bytes)
    {
        var form = new MultipartFormDataContent();
        // Copies every field of the upload page, hidden state included, into the multipart form.
        foreach (var (k, v) in Browser.Fields(b.Get(path))) form.Add(new StringContent(v), k);
        form.Add(new StringContent("上传"), "Button1");
        // The file part carries the file name, which the handlers store in 附件.
        form.Add(new ByteArrayContent(bytes), "FileUpload1", name);
        b.Last = b.Http.PostAsync(path, form).Result;
        // A successful upload answers with a script that closes the window.
        Assert.Contains("window.close()", b.Last.Content.ReadAsStringAsync().Result);
    }

    static byte[] Bytes(Browser b, string path)
    {
        b.Last = b.Http.GetAsync(path).Result;
        return Body(b);
    }

    static byte[] Body(Browser b) => b.Last.Content.ReadAsByteArrayAsync().Result;

    // Opens 人事档案修改 on a person, as a user does before using its 附件 links: the page sets
    // Session keyValue (the person's 编号) and pageTitle, which the X and F kinds read.
    static string OpenPerson(Browser b, string number, string department)
    {
        Site.Sql($"INSERT INTO 人事档案 (编号,部门,姓名) VALUES ('{number}','{department}','附件人');");
        return b.Post("人事档案修改.aspx", b.Get("人事档案修改.aspx"), ("S_部门", department), ("Button1", "查询"));
    }

    /// <summary>
    /// Takes the first link to the handler found in the page and HTML-decodes it, turning &amp;amp;
    /// back into &amp;.
    /// </summary>
    static string Link(string page, string handler) =>
        System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Match(page, "Publics/" + handler + "\\?[^'\"]*").Value);

    [Fact]
    public void XKindsKeepTheFileInTheRow()
    {
        var b = As("admin");
        string page = OpenPerson(b, "X01", "附件X部");
        // The bytes include a zero, so hex() shows the blob was stored whole.
        Upload(b, Link(page, "FileUpload.aspx"), "x.txt", new byte[] { 1, 2, 0, 3 });
        // 附件 holds the file name and 附件_ the bytes.
        Assert.Equal("x.txt|01020003", Site.Sql("SELECT 附件, hex(附件_) FROM 人事档案 WHERE 编号='X01';")[0]);
        Assert.Equal(new byte[] { 1, 2, 0, 3 }, Bytes(b, Link(page, "FileDownloadX.ashx")));
        // The download names the file in Content-Disposition.
        Assert.Contains("x.txt", b.Last.Content.Headers.GetValues("Content-Disposition").First());
        b.Get(Link(page, "FileManagement_annexX.ashx"));
        // Deleting empties the name and sets the blob to NULL.
        Assert.Equal("|1", Site.Sql("SELECT 附件, 附件_ IS NULL FROM 人事档案 WHERE 编号='X01';")[0]);

        // The XB kinds take the key from keyValue in the URL instead of the session.
        Upload(b, "Publics/FileUploadXB.aspx?" + Q("X01"), "xb.txt", new byte[] { 9, 8 });
        Assert.Equal(new byte[] { 9, 8 }, Bytes(b, Link(page, "FileDownloadX.ashx")));
        b.Get("Publics/FileDeleteXB.ashx?" + Q("X01"));
        Assert.Equal("|1", Site.Sql("SELECT 附件, 附件_ IS NULL FROM 人事档案 WHERE 编号='X01';")[0]);
    }

    [Fact]
    public void FKindsKeepTheFileOnDisk()
    {
        var b = As("admin");
        OpenPerson(b, "F01", "附件F部");
        // F kinds write the file under a folder per table and field, named by the person's 编号.
        string file = Path.Combine(Site.Root, "src/DownLoad_3Q5173BM3/人事档案/附件/F01");
        // Q() without keyValue: the key comes from the session that OpenPerson set.
        Upload(b, "Publics/FileUploadF.aspx?" + Q(), "f.doc", new byte[] { 5, 0, 6 });
        Assert.Equal("f.doc", Site.Sql("SELECT 附件 FROM 人事档案 WHERE 编号='F01';")[0]);
        Assert.Equal(new byte[] { 5, 0, 6 }, File.ReadAllBytes(file));
        Assert.Equal(new byte[] { 5, 0, 6 }, Bytes(b, "Publics/FileDownloadF.ashx?" + Q()));
        b.Get("Publics/FileDelete.ashx?" + Q());
        Assert.Empty(Site.Sql("SELECT 附件 FROM 人事档案 WHERE 编号='F01' AND 附件 IS NOT NULL;"));
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void FileDownloadServesTheRepositoryRowOfTheSessionKey()
    {
        // The repository IDs double as 人事档案 编号, because FileDownload takes its key from Session
        // keyValue, which OpenPerson sets from the person's number.
        Site.Sql("INSERT INTO 系统_文件仓库 (ID,文件名称,附件) VALUES (900001,'库.txt',X'4B00'),(900002,'库2.txt',X'4C4D');");
        var b = As("admin");
        OpenPerson(b, "900001", "附件库部");
        Assert.Equal(new byte[] { 0x4B, 0 }, Bytes(b, "Publics/FileDownload.ashx"));
        OpenPerson(b, "900002", "附件库部2"); // a second download in the same run serves its own row
        Assert.Equal(new byte[] { 0x4C, 0x4D }, Bytes(b, "Publics/FileDownload.ashx"));
    }

    [Fact]
    public void FBKindsKeepTheFileOnDisk()
    {
        // FB kinds need no session key, so the person is inserted directly and no page is opened.
        Site.Sql("INSERT INTO 人事档案 (编号,姓名) VALUES ('FB01','附件FB');");
        string file = Path.Combine(Site.Root, "src/DownLoad_3Q5173BM3/人事档案/附件/FB01");
        var b = As("admin");
        Upload(b, "Publics/FileUploadFB.aspx?" + Q("FB01"), "fb.doc", new byte[] { 7, 0, 7 });
        Assert.Equal("fb.doc", Site.Sql("SELECT 附件 FROM 人事档案 WHERE 编号='FB01';")[0]);
        Assert.Equal(new byte[] { 7, 0, 7 }, File.ReadAllBytes(file));
        Assert.Equal(new byte[] { 7, 0, 7 }, Bytes(b, "Publics/FileDownloadFB.ashx?" + Q("FB01")));
        b.Get("Publics/FileDeleteFB.ashx?" + Q("FB01"));
        Assert.Empty(Site.Sql("SELECT 附件 FROM 人事档案 WHERE 编号='FB01' AND 附件 IS NOT NULL;"));
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void MailboxesListOwnMailsMoveRestoreAndDelete()
    {
        User("邮件甲", "超级用户");
        // Only 甲周报 and 甲月报 are mails sent by 甲 with an empty 收件人; 甲周报收件 has a 收件人 and 乙的信 was sent
        // by 乙, so the sent box must list neither.
        Site.Sql(@"INSERT INTO 系统_工作邮件 (发件人,收件人,收件人s,主题,发送时间) VALUES
            ('邮件甲','','邮件乙','甲周报','2024-01-01'),('邮件甲','邮件乙','邮件乙','甲周报收件','2024-01-01'),
            ('邮件甲','','邮件乙','甲月报','2024-01-02'),('邮件乙','','邮件甲','乙的信','2024-01-03');");
        var b = As("邮件甲");
        string page = b.Get("SOA/MailSend.aspx");
        Assert.Contains("甲周报", page);
        Assert.Contains("甲月报", page);
        Assert.DoesNotContain("甲周报收件", page);
        Assert.DoesNotContain("乙的信", page);
        // Filters the sent box by a fragment of the subject.
        page = b.Post("SOA/MailSend.aspx", page, ("S_主题", "月报"), ("Button1", "查询"));
        Assert.Contains("甲月报", page);
        Assert.DoesNotContain("甲周报", page);

        // Deleting from the sent box moves the mail to MailDel rather than removing the row.
        b.Post("SOA/MailSend.aspx", page, ("删除清单", Id("甲月报")), ("Button2", "删除"));
        page = b.Get("SOA/MailDel.aspx");
        Assert.Contains("甲月报", page);
        Assert.DoesNotContain("甲周报", page);
        // 恢复 brings the mail back to the sent box.
        page = b.Post("SOA/MailDel.aspx", page, ("删除清单", Id("甲月报")), ("Button8", "恢复"));
        Assert.DoesNotContain("甲月报", page);
        Assert.Contains("甲月报", b.Get("SOA/MailSend.aspx"));

        // Marks both mails deleted directly so the following posts find them in MailDel's state.
        Site.Sql($"UPDATE 系统_工作邮件 SET 删除标识=1 WHERE 主题='甲月报' OR 主题='乙的信';");
        // 彻底删除 removes the row itself.
        b.Post("SOA/MailDel.aspx", b.Get("SOA/MailDel.aspx"), ("删除清单", Id("甲月报")), ("Button2", "彻底删除"));
        Assert.Empty(Site.Sql("SELECT ID FROM 系统_工作邮件 WHERE 主题='甲月报';"));

        // another user's deleted mail is neither restored nor deleted by its id
        b.Post("SOA/MailDel.aspx", b.Get("SOA/MailDel.aspx"), ("删除清单", Id("乙的信")), ("Button8", "恢复"));
        b.Post("SOA/MailDel.aspx", b.Get("SOA/MailDel.aspx"), ("删除清单", Id("乙的信")), ("Button2", "彻底删除"));
        // 乙的信 keeps 删除标识 1: neither post touched it.
        Assert.Equal("1", Site.Sql("SELECT 删除标识 FROM 系统_工作邮件 WHERE 主题='乙的信';")[0]);
    }

    [Fact]
    public void MailViewMarksReadAndTheCountDrops()
    {
        User("邮件丙", "超级用户");
        Site.Sql("INSERT INTO 系统_工作邮件 (发件人,收件人,收件人s,主题,正文,发送时间) VALUES ('admin','邮件丙','邮件丙','丙的新信','<b>正文丙</b>','2024-01-01 10:00:00'),('admin','邮件丙','邮件丙','丙的另一封','x','2024-01-01 10:00:00');");
        var b = As("邮件丙");
        // Counts the two unread mails addressed to 邮件丙.
        Assert.Equal("您有 2 封新邮件", b.Get("SOA/GetMailCount.ashx"));
        string page = b.Get("SOA/MailView.aspx?ID=" + Id("丙的新信"));
        Assert.Contains("丙的新信", page);
        // The body's HTML is encoded into a field value.
        Assert.Contains("value=\"&lt;b>正文丙&lt;/b>\"", page); // the body, shown from the HTML field
        // Viewing sets 查看标识 to 1, so the count drops to one.
        Assert.Equal("1", Site.Sql("SELECT 查看标识 FROM 系统_工作邮件 WHERE 主题='丙的新信';")[0]);
        Assert.Equal("您有 1 封新邮件", b.Get("SOA/GetMailCount.ashx"));
        // An unknown ID answers with a script that goes back a page.
        Assert.StartsWith("<script>history.go(-1);</script>", b.Get("SOA/MailView.aspx?ID=999999"));
        User("邮件己", "超级用户"); // another user opening 丙's mail gets nothing, and it stays unread
        Assert.StartsWith("<script>history.go(-1);</script>", As("邮件己").Get("SOA/MailView.aspx?ID=" + Id("丙的另一封")));
        Assert.Equal("0", Site.Sql("SELECT 查看标识 FROM 系统_工作邮件 WHERE 主题='丙的另一封';")[0]);
    }

    [Fact]
    public void AttachmentGoesToSenderAndReceiverOnly()
    {
        User("邮件丁", "超级用户");
        User("邮件戊", "超级用户");
        Site.Sql("INSERT INTO 系统_工作邮件 (发件人,收件人,收件人s,主题,附件名称,附件,发送时间) VALUES ('admin','邮件丁','邮件丁','丁的附件信','a.txt',X'414200','2024-01-01');");
        // The mail ID in the URL is encrypted with the same cipher as the file handlers' query
        // values.
        string url = "SOA/AttaDownload.ashx?ID=" + 加密(Id("丁的附件信"));
        Assert.Equal(new byte[] { 0x41, 0x42, 0 }, Bytes(As("邮件丁"), url));
        Assert.Equal(new byte[] { 0x41, 0x42, 0 }, Bytes(As("admin"), url));
        var other = As("邮件戊");
        // A user who is neither sender nor receiver gets only the go-back script.
        Assert.Equal("<script>history.go(-1);</script>", other.Get(url));
    }

    [Fact]
    public void GetDiaryAnswersTheEntryOfTheDate()
    {
        User("日志甲", "超级用户");
        // Dates are stored with dots, and admin has an entry on the same day as 日志甲's first one.
        Site.Sql("INSERT INTO 系统_工作日志 (用户名称,日期,日志) VALUES ('日志甲','2024.03.05','开会'),('日志甲','2024.03.06','出差'),('admin','2024.03.05','别人的');");
        var b = As("日志甲");
        // The handler takes the date as 年月日 text, matches it to the stored dotted date, and
        // answers only the calling user's entry.
        Assert.Equal("开会", b.Get("SOA/GetDiary.ashx?date=" + Uri.EscapeDataString("2024年03月05日")));
        // A date without an entry answers an empty body.
        Assert.Equal("", b.Get("SOA/GetDiary.ashx?date=" + Uri.EscapeDataString("2024年03月07日")));
    }

    [Fact]
    public void DocumentPagesDownloadForGrantedUsersOnly()
    {
        User("文档甲", "普通用户");
        User("文档乙", "普通用户");
        // 文档甲 is granted the two pages that ship a file; 文档乙 gets only 修改密码.
        Site.Sql("INSERT INTO 系统_权限 (系统标识,用户名称,模块名称) VALUES ('RK_3Q516YHW2','文档甲','用户使用说明'),('RK_3Q516YHW2','文档甲','用户帮助文件脚本'),('RK_3Q516YHW2','文档乙','修改密码');");
        var b = As("文档甲");
        foreach (var (page, file) in new[] { ("用户使用说明", "人力资源管理举例设计使用说明.DOC"), ("用户帮助文件脚本", "人力资源管理举例设计帮助.CHM") })
        {
            b.Post(page + ".aspx", b.Get(page + ".aspx"), ("Button1", "下载"));
            // The response body must equal the shipped file byte for byte.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Site.Root, "src/DownLoad_3Q5173BM3", file)), Body(b));
            Assert.Contains("attachment", b.Last.Content.Headers.GetValues("Content-Disposition").First());
        }
        var admin = As("admin"); // the other four ship no file: they open and post back
        foreach (var page in new[] { "用户应用程序文档", "系统功能文档", "数据结构清单", "数据源清单" })
        {
            // The post must succeed and return the page itself.
            Assert.Contains("Button1", admin.Post(page + ".aspx", admin.Get(page + ".aspx"), ("Button1", "下载")));
            Assert.True(admin.Last.IsSuccessStatusCode);
        }
        var refused = As("文档乙");
        // None of the six pages is granted to 文档乙.
        foreach (var page in new[] { "用户使用说明", "用户帮助文件脚本", "用户应用程序文档", "系统功能文档", "数据结构清单", "数据源清单" })
            Assert.Contains("缺少访问权限", refused.Get(page + ".aspx"));
        // the attachment handlers check the calling page's title the same way
        Assert.Contains("缺少访问权限", refused.Get("Publics/FileDownloadFB.ashx?" + Q("FB01")));
    }
}
