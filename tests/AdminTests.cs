/*
 * Drives the administration pages through a logged-in browser and checks each result twice: in the
 * returned HTML and directly in the database through Site.Sql. Every test seeds its own rows under
 * a test-specific name prefix, so tests sharing the "site" collection's database work on separate
 * rows. The grid tests run once per URL pair, the Manage/ page and its Chinese-named counterpart,
 * with different prefixes. A typical step loads a page, posts the returned HTML back with chosen
 * fields and a button, and feeds each response into the next post.
 */
using Xunit;

[Collection("site")]
public class AdminTests
{
    /// <summary>
    /// The fixture is shared by the collection's test classes, so rows and triggers created here
    /// persist for later tests unless removed.
    /// </summary>
    readonly Site site;
    public AdminTests(Site site) { this.site = site; }

    /// <summary>
    /// Returns the first row of a query's result, or null when there are no rows; the assertions
    /// expect several selected columns to come back as one string joined by '|'.
    /// </summary>
    static string Q(string sql) => Site.Sql(sql).FirstOrDefault();
    /// <summary>
    /// Collects the values of every form field with this name, in page order. A grid renders one
    /// such field per row, so the count is the number of rows shown and a list index is a row
    /// position usable with Browser.Form.
    /// </summary>
    static List<string> Col(string page, string name) => Browser.Fields(page).Where(f => f.Item1 == name).Select(f => f.Item2).ToList();

    [Theory]
    [InlineData("Manage/UserManagement.aspx", "甲", "910")]
    [InlineData("用户管理.aspx", "乙", "920")]
    public void UsersAreAddedEditedPagedDeletedAndExported(string url, string t, string code)
    {
        string dept = "用户&部" + t; // an '&' in the department cut its export URL
        // Eleven users t00…t10 with a page size of 10 give one full page and a second page holding
        // only t10; t00 is seeded with an empty 用户级别 (i == 0).
        Site.Sql($"INSERT INTO 系统_部门 (部门名称,部门编码) VALUES ('{dept}','{code}');" + string.Concat(Enumerable.Range(0, 11).Select(i =>
            $"INSERT INTO 系统_用户 (用户名称,用户编码,用户级别,部门名称,部门编码) VALUES ('{t}{i:D2}','{t}{i:D2}','{(i == 0 ? "" : "普通用户")}','{dept}','{code}');")));
        var b = site.Login("admin", "admin");
        // Filters the grid to the seeded department and saves a page size of 10 in the same post.
        string p = b.Post(url, b.Get(url), ("S_部门", dept), ("每页行数", "10"), ("Button1", "保存"));
        Assert.Equal(10, Col(p, "_用户名称").Count);
        p = b.Post(url, p, ("Button6", "下页"));
        Assert.Equal(new[] { t + "10" }, Col(p, "_用户名称"));
        p = b.Post(url, p, ("关键字值", t + "10"), ("Button3", "删除")); // the last page's last row: back to the page before
        // 页码 is zero-based, so "0" is the first page, which again shows ten rows.
        Assert.Equal(("0", 10), (Browser.Field(p, "页码"), Col(p, "_用户名称").Count));
        p = b.Post(url, p, ("Button2", "新增"));
        // Button5 saves the row added by 新增. Only name, code, level and 姓名 are typed; the next
        // assertion expects the department fields to come from the current filter and 用户标识 to be
        // 0.
        p = b.Post(url, Browser.Form(p, ("Button5", "x"), ("_用户名称", -1, t + "新"), ("_用户编码", -1, t + "11"), ("_用户级别", -1, "超级用户"), ("_姓名", -1, "新人")));
        Assert.Equal($"超级用户|0|{dept}|{code}|新人", Q($"SELECT 用户级别,用户标识,部门名称,部门编码,姓名 FROM 系统_用户 WHERE 用户名称='{t}新';"));
        // The added user does not displace t00 from the first row.
        Assert.Equal(t + "00", Col(p, "_用户名称")[0]);
        // Button9 saves the rows in place; _电话 at index 0 edits t00's row.
        var f = Browser.Form(p, ("Button9", "x"), ("_电话", 0, "123"));
        // _用户标识 is posted as a repeated field whose values name the users to flag, so adding t01
        // sets only t01's 用户标识 to 1 and leaves t00's at 0.
        f.Add(("_用户标识", t + "01"));
        p = b.Post(url, f);
        Assert.Equal("123|0|", Q($"SELECT 电话,用户标识,用户级别 FROM 系统_用户 WHERE 用户名称='{t}00';")); // an empty level stays empty
        Assert.Equal("1", Q($"SELECT 用户标识 FROM 系统_用户 WHERE 用户名称='{t}01';"));
        p = b.Post(url, p, ("关键字值", t + "03"), ("Button3", "删除"));
        Assert.Equal("0", Q($"SELECT count(*) FROM 系统_用户 WHERE 用户名称='{t}03';"));
        Assert.DoesNotContain(t + "03", Col(p, "_用户名称"));
        // Remaining rows are t00–t09 without t03, plus the new user: ten in all, so a page size of
        // 20 still shows ten rows.
        p = b.Post(url, p, ("每页行数", "20"), ("Button1", "保存"));
        Assert.Equal(10, Col(p, "_用户名称").Count);
        // A fresh GET shows the saved page size, so the setting outlives the posted form.
        Assert.Equal("20", Browser.Field(b.Get(url), "每页行数"));
        // The export is posted from the current page; both the added user and the last seeded one
        // must appear in the sheet.
        b.AssertExcel(b.Post(url, p, ("Button8", "导出 Excel")), $"<td>{t}新</td>", $"<td>{t}09</td>");
    }

    [Theory]
    [InlineData("Manage/BranchManagement.aspx", "丙")]
    [InlineData("部门管理.aspx", "丁")]
    public void DepartmentsAreAddedEditedPagedDeletedAndExported(string url, string t)
    {
        // Eleven departments with codes t00…t10, enough on their own to spill onto a second page
        // of ten.
        Site.Sql(string.Concat(Enumerable.Range(0, 11).Select(i => $"INSERT INTO 系统_部门 (部门名称,部门编码) VALUES ('{t}部{i:D2}','{t}{i:D2}');")));
        var b = site.Login("admin", "admin");
        // Sets page size 10, then posts 下页 on the result.
        string p = b.Post(url, b.Post(url, b.Get(url), ("每页行数", "10"), ("Button1", "保存")), ("Button6", "下页"));
        // The second page starts at the 11th department in 部门编码 order, so the grid sorts by code
        // across all departments, not only the seeded ones.
        Assert.Equal(Q("SELECT 部门名称 FROM 系统_部门 ORDER BY 部门编码 LIMIT 1 OFFSET 10;"), Col(p, "_部门名称")[0]);
        // Raises the page size to 50, then adds an empty row with 新增.
        p = b.Post(url, b.Post(url, p, ("每页行数", "50"), ("Button1", "保存")), ("Button2", "新增"));
        p = b.Post(url, Browser.Form(p, ("Button9", "x"), ("_部门名称", -1, t + "新部"), ("_部门编码", -1, t + "99"), ("_员工人数", -1, "7")));
        // CAST makes the comparison independent of whether the count was stored as an integer or a
        // real.
        Assert.Equal("7", Q($"SELECT CAST(员工人数 AS INT) FROM 系统_部门 WHERE 部门名称='{t}新部';"));
        // Finds the new department's row position by its name in the refreshed grid and edits its
        // 负责人 at that position.
        p = b.Post(url, Browser.Form(p, ("Button9", "x"), ("_负责人", Col(p, "_部门名称").IndexOf(t + "新部"), "老王")));
        Assert.Equal("老王", Q($"SELECT 负责人 FROM 系统_部门 WHERE 部门名称='{t}新部';"));
        // The response is discarded; the export below still posts from the page before the delete.
        b.Post(url, p, ("关键字值", t + "部00"), ("Button3", "删除"));
        Assert.Equal("0", Q($"SELECT count(*) FROM 系统_部门 WHERE 部门名称='{t}部00';"));
        b.AssertExcel(b.Post(url, p, ("Button8", "导出 Excel")), $"<td>{t}新部</td>", "<td>老王</td>");
    }

    [Theory]
    [InlineData("Manage/ClassManagement.aspx", "戊")]
    [InlineData("级别管理.aspx", "己")]
    public void LevelsAreAddedEditedPagedDeletedAndExported(string url, string t)
    {
        // Ten levels; with the levels already in the table the total exceeds ten, which the
        // second-page assertion relies on.
        Site.Sql(string.Concat(Enumerable.Range(0, 10).Select(i => $"INSERT INTO 系统_级别 (用户级别,说明) VALUES ('{t}级{i}','');")));
        var b = site.Login("admin", "admin");
        // Here the button posted together with the page size is 查看.
        string p = b.Post(url, b.Post(url, b.Get(url), ("每页行数", "10"), ("Button1", "查看")), ("Button6", "下页"));
        // Without ORDER BY, the expected ID is the 11th row in the table's default order, matching
        // the first row of the grid's second page.
        Assert.Equal(Q("SELECT ID FROM 系统_级别 LIMIT 1 OFFSET 10;"), Col(p, "_ID")[0]);
        // Adds a row with 新增 and saves it in one chain with Button9, typing the new level's name
        // and description.
        p = b.Post(url, Browser.Form(b.Post(url, p, ("Button2", "新增")), ("Button9", "x"), ("_用户级别", -1, t + "新级"), ("_说明", -1, "新")));
        Assert.Equal("新", Q($"SELECT 说明 FROM 系统_级别 WHERE 用户级别='{t}新级';"));
        p = b.Post(url, Browser.Form(p, ("Button9", "x"), ("_说明", -1, "改")));
        Assert.Equal("改", Q($"SELECT 说明 FROM 系统_级别 WHERE 用户级别='{t}新级';"));
        // Levels are deleted by ID, looked up for t级0, rather than by name.
        b.Post(url, p, ("关键字值", Q($"SELECT ID FROM 系统_级别 WHERE 用户级别='{t}级0';")), ("Button3", "删除"));
        Assert.Equal("0", Q($"SELECT count(*) FROM 系统_级别 WHERE 用户级别='{t}级0';"));
        b.AssertExcel(b.Post(url, p, ("Button8", "导出 Excel")), $"<td>{t}新级</td>", "<td>改</td>");
    }

    [Theory]
    [InlineData("Manage/UserManagement.aspx", "Manage/BranchManagement.aspx", "Manage/ClassManagement.aspx", "甲")]
    [InlineData("用户管理.aspx", "部门管理.aspx", "级别管理.aspx", "乙")]
    public void GridsSayWhenTheDatabaseRefusesAnEdit(string users, string departments, string levels, string t)
    {
        // as SQL Server refuses a value longer than its nvarchar column
        Site.Sql($"INSERT INTO 系统_部门 (部门名称,部门编码) VALUES ('存败部{t}','000');INSERT INTO 系统_用户 (用户名称,部门名称,部门编码) VALUES ('存败{t}','存败部{t}','000');" +
            "CREATE TRIGGER 过长甲 BEFORE UPDATE ON 系统_用户 WHEN length(NEW.用户编码) > 20 BEGIN SELECT RAISE(ABORT, 'too long'); END;" +
            "CREATE TRIGGER 过长乙 BEFORE UPDATE ON 系统_部门 WHEN length(NEW.负责人) > 20 BEGIN SELECT RAISE(ABORT, 'too long'); END;" +
            "CREATE TRIGGER 过长丙 BEFORE UPDATE ON 系统_级别 WHEN length(NEW.说明) > 100 BEGIN SELECT RAISE(ABORT, 'too long'); END;");
        // Each trigger aborts updates whose value exceeds its length limit; the finally block
        // drops all three so later tests sharing the database can update these tables.
        try
        {
            var b = site.Login("admin", "admin");
            // Filters the user grid to the single seeded user so that row 0 is that user.
            string p = b.Post(users, b.Get(users), ("S_部门", "存败部" + t), ("Button1", "保存"));
            // Twenty-one characters exceed the 20-character limit on 用户编码; the page must answer
            // with 未能完成修改.
            Assert.Contains("未能完成修改", b.Post(users, Browser.Form(p, ("Button9", "x"), ("_用户编码", 0, new string('1', 21)))));
            // The department and level grids are posted from a plain GET, editing whatever row
            // comes first.
            Assert.Contains("未能完成修改", b.Post(departments, Browser.Form(b.Get(departments), ("Button9", "x"), ("_负责人", 0, new string('王', 21)))));
            // 101 characters exceed the limit of 100 on 说明.
            Assert.Contains("未能完成修改", b.Post(levels, Browser.Form(b.Get(levels), ("Button9", "x"), ("_说明", 0, new string('说', 101)))));
        }
        finally
        {
            Site.Sql("DROP TRIGGER 过长甲;DROP TRIGGER 过长乙;DROP TRIGGER 过长丙;");
        }
    }

    [Fact]
    public void GrantingAModuleToAUserOrALevelOpensThatPage()
    {
        // 授权甲 gets rights only by name, 授权乙 only through its level 授权级乙, which is added to 系统_级别.
        Site.Sql("INSERT INTO 系统_用户 (用户名称,用户密码,用户级别,部门名称,部门编码) VALUES ('授权甲','pw','授权级甲','办公室','001'),('授权乙','pw','授权级乙','办公室','001');INSERT INTO 系统_级别 (用户级别) VALUES ('授权级乙');");
        var admin = site.Login("admin", "admin");
        string u = "Manage/UserLimitList.aspx?UserName=" + Uri.EscapeDataString("授权甲");
        // Grants only 工资表查询, so 修改密码 must stay refused.
        string p = admin.Post(u, admin.Get(u), ("check", "工资表查询"), ("Button3", "保存"));
        Assert.Contains("授权甲的用户权限已经保存", p);
        var a = site.Login("授权甲", "pw");
        Assert.Contains("缺少访问权限", a.Get("修改密码.aspx"));
        // Saving again with both boxes checked must leave exactly one row per module, each
        // recording admin as 授权人.
        admin.Post(u, p, ("check", "工资表查询"), ("check", "修改密码"), ("Button3", "保存"));
        Assert.Equal(new[] { "修改密码|admin", "工资表查询|admin" }, Site.Sql("SELECT 模块名称,授权人 FROM 系统_权限 WHERE 用户名称='授权甲' ORDER BY 模块名称;"));
        // The password page opens for 授权甲 and shows the user's name in TextBox1.
        Assert.Equal("授权甲", Browser.Field(a.Get("修改密码.aspx"), "TextBox1"));

        string list = admin.Get("Manage/UserLimit.aspx");
        string l = "Manage/ClassLimitList.aspx?UserClass=" + Uri.EscapeDataString("授权级乙");
        // Substring(7) drops "Manage/", since the list links to ClassLimitList relative to the
        // Manage folder.
        Assert.Contains("\"" + l.Substring(7) + "\"", list);
        // After saving, the returned list shows the granted module checked.
        Assert.Contains("checked", admin.Post(l, admin.Get(l), ("check", "修改密码"), ("Button3", "保存")));
        // 授权乙 holds no permission row of its own, so access comes from the level grant.
        Assert.Equal("授权乙", Browser.Field(site.Login("授权乙", "pw").Get("修改密码.aspx"), "TextBox1"));

        // The trigger makes inserting permission rows fail for 授权丙 and 授权级丙; both save pages must
        // report that the rights were not saved.
        Site.Sql("CREATE TRIGGER 拒绝授权 BEFORE INSERT ON 系统_权限 WHEN NEW.用户名称='授权丙' OR NEW.用户级别='授权级丙' BEGIN SELECT RAISE(ABORT, 'refused'); END;");
        u = "Manage/UserLimitList.aspx?UserName=" + Uri.EscapeDataString("授权丙");
        l = "Manage/ClassLimitList.aspx?UserClass=" + Uri.EscapeDataString("授权级丙");
        Assert.Contains("授权丙的用户权限未能保存", admin.Post(u, admin.Get(u), ("check", "修改密码"), ("Button3", "保存")));
        Assert.Contains("授权级丙的用户权限未能保存", admin.Post(l, admin.Get(l), ("check", "修改密码"), ("Button3", "保存")));
        Site.Sql("DROP TRIGGER 拒绝授权;");
    }

    [Theory]
    [InlineData("Account/ChangePassword.aspx", "改密甲")]
    [InlineData("修改密码.aspx", "改密乙")]
    public void PasswordIsChangedGivenTheOldOneAndTheNewOneTwice(string url, string name)
    {
        Site.Sql($"INSERT INTO 系统_用户 (用户名称,用户密码,用户级别,部门名称,部门编码) VALUES ('{name}','old','超级用户','办公室','001');");
        var b = site.Login(name, "old");
        string p = b.Get(url);
        // Mismatched new passwords are refused.
        Assert.Contains("输入的密码不一致", b.Post(url, p, ("TextBox2", "old"), ("TextBox3", "a"), ("TextBox4", "b"), ("Button1", "确定")));
        // A wrong old password is refused and, as the next query checks, leaves the stored one
        // unchanged.
        Assert.Contains("请输入正确的原密码", b.Post(url, p, ("TextBox2", "bad"), ("TextBox3", "new"), ("TextBox4", "new"), ("Button1", "确定")));
        Assert.Equal("old", Q($"SELECT 用户密码 FROM 系统_用户 WHERE 用户名称='{name}';"));
        Assert.Contains("密码已经修改成功", b.Post(url, p, ("TextBox2", "old"), ("TextBox3", "new"), ("TextBox4", "new"), ("Button1", "确定")));
        Assert.Equal("new", Q($"SELECT 用户密码 FROM 系统_用户 WHERE 用户名称='{name}';"));
        Site.Sql($"INSERT INTO 系统_用户 (用户名称,用户级别,部门名称,部门编码) VALUES ('{name}无','超级用户','办公室','001');"); // as 用户管理 adds one: no password
        // A user without a stored password logs in with an empty one and changes it by leaving the
        // old password empty.
        b = site.Login(name + "无", "");
        Assert.Contains("密码已经修改成功", b.Post(url, b.Get(url), ("TextBox2", ""), ("TextBox3", "new"), ("TextBox4", "new"), ("Button1", "确定")));
        Assert.Equal("new", Q($"SELECT 用户密码 FROM 系统_用户 WHERE 用户名称='{name}无';"));
    }

    [Fact]
    public void ProfileIsSaved()
    {
        Site.Sql("INSERT INTO 系统_用户 (用户名称,用户密码,用户级别,部门名称,部门编码) VALUES ('资料甲','pw','超级用户','办公室','001');");
        var b = site.Login("资料甲", "pw");
        string p = b.Get("Account/UserInfo.aspx");
        Assert.Equal("资料甲", Browser.Field(p, "TextBox1"));
        // RadioButton2 stores 女; the birth date is typed with dots and stored as a date, which
        // date() in the next query reads.
        p = b.Post("Account/UserInfo.aspx", p, ("TextBox2", "张三"), ("性别", "RadioButton2"), ("TextBox3", "1990.05.06"), ("TextBox7", "010-1"), ("Button1", "保存"));
        Assert.Contains("用户信息修改成功", p);
        Assert.Equal("张三|女|1990-05-06|010-1", Q("SELECT 姓名,性别,date(出生日期),传真 FROM 系统_用户 WHERE 用户名称='资料甲';"));
        // An unparseable date is refused with a message.
        Assert.Contains("出生日期格式不正确", b.Post("Account/UserInfo.aspx", p, ("TextBox3", "no date"), ("Button1", "保存")));
        Assert.Contains("用户信息修改成功", b.Post("Account/UserInfo.aspx", p, ("TextBox1", "资料乙"), ("Button1", "保存")));
        Assert.Equal("资料乙", Browser.Field(b.Get("Account/UserInfo.aspx"), "TextBox1")); // the session follows the new name
    }

    [Fact]
    public void OrdinaryUserIsTurnedAwayFromTheAdministrationPages()
    {
        // 受限甲's only permission is a user manual page, enough to log in but not a super-user
        // level.
        Site.Sql("INSERT INTO 系统_用户 (用户名称,用户密码,用户级别,部门名称,部门编码) VALUES ('受限甲','pw','受限级','办公室','001');" +
            "INSERT INTO 系统_权限 (系统标识,用户名称,模块名称) VALUES ('RK_3Q516YHW2','受限甲','用户使用说明');");
        var b = site.Login("受限甲", "pw");
        // Covers both URL sets of each grid, the rights pages and every export page, including
        // ones given an SQL query string.
        foreach (var u in new[] { "Manage/UserManagement.aspx", "用户管理.aspx", "Manage/BranchManagement.aspx", "部门管理.aspx", "Manage/ClassManagement.aspx", "级别管理.aspx",
            "Manage/UserLimit.aspx", "Manage/UserLimitList.aspx?UserName=admin", "Manage/ClassLimitList.aspx?UserClass=x", "Manage/UserManagement_xls.aspx?SQL=select * from 系统_用户",
            "用户管理_xls.aspx?SQL=select * from 系统_用户", "Manage/BranchManagement_xls.aspx?SQL=select * from 系统_部门", "部门管理_xls.aspx?SQL=select * from 系统_部门",
            "Manage/ClassManagement_xls.aspx", "级别管理_xls.aspx" })
        {
            string p = b.Get(u);
            Assert.Contains("只有超级用户才能使用此功能", p);
            // The refusal page must carry no data such as the admin user's name.
            Assert.DoesNotContain("admin", p);
            // Even the export pages answer with a UTF-8 HTML page rather than a spreadsheet.
            Assert.Equal("text/html", b.Last.Content.Headers.ContentType.MediaType);
            Assert.Equal("utf-8", b.Last.Content.Headers.ContentType.CharSet);
        }
        // The restricted browser posts a delete using a form taken from admin's page; the user
        // must still exist afterwards.
        b.Post("Manage/UserManagement.aspx", site.Login("admin", "admin").Get("Manage/UserManagement.aspx"), ("关键字值", "受限甲"), ("Button3", "删除"));
        Assert.Equal("1", Q("SELECT count(*) FROM 系统_用户 WHERE 用户名称='受限甲';"));
    }
}
