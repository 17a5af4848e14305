/*
 * Drives the payroll pages: 标准工资管理 edits 基本工资 in 人事档案, 工资表制作 edits the monthly 工资表 rows, and 工资表查询
 * and 员工工资查询 read them. Each page's _rpt print page and _xls export page show the query last run
 * in the same session, so tests query first, post 打印 or 导出Excel, then fetch the report or check
 * the sheet. One test runs two sessions of the same account side by side to show that each keeps
 * its own query.
 */
using Xunit;

[Collection("site")]
public class PayrollTests
{
    readonly Site site;
    public PayrollTests(Site site) { this.site = site; }

    /// <summary>
    /// Button9 saves every edited row of a grid.
    /// </summary>
    static readonly (string, string) 保存 = ("Button9", "保存");

    [Fact]
    public void StandardWagesAddRefuseDuplicateEditDeleteExportPrint()
    {
        Site.Sql("INSERT INTO 人事档案 (编号,部门,姓名,基本工资) VALUES ('BZ01','薪资甲部','周一',3000);");
        var b = site.Login("admin", "admin");
        const string p = "标准工资管理.aspx";
        // Filters to the department seeded for this test, so the grid shows only BZ01.
        string page = b.Post(p, b.Get(p), ("S_部门", "薪资甲部"), ("Button1", "查询"));
        Assert.Contains("value=\"BZ01\"", page);
        page = b.Post(p, page, ("Button2", "增加"));
        // The new row is index 1 after BZ01; its 编号 duplicates BZ01's, so the save is refused and
        // BZ01 keeps its name.
        page = b.Post(p, Browser.Form(page, 保存, ("_编号", 1, "BZ01"), ("_姓名", 1, "重号")));
        Assert.Contains("不允许输入重复的关键字 ！", page);
        Assert.Equal("周一", Site.Sql("SELECT 姓名 FROM 人事档案 WHERE 编号='BZ01';")[0]);
        // One save both inserts BZ02 and changes BZ01's 基本工资 at index 0; the new row takes the
        // filtered department.
        page = b.Post(p, Browser.Form(page, 保存, ("_编号", 1, "BZ02"), ("_姓名", 1, "吴二"), ("_基本工资", 1, "2500"), ("_基本工资", 0, "3300")));
        // 基本工资 reads back as a real, hence 3300.0.
        Assert.Equal(new[] { "BZ01|薪资甲部|周一|3300.0", "BZ02|薪资甲部|吴二|2500.0" },
            Site.Sql("SELECT 编号,部门,姓名,基本工资 FROM 人事档案 WHERE 部门='薪资甲部' ORDER BY 编号;"));
        b.AssertExcel(b.Post(p, page, ("Button8", "导出Excel")), "薪资甲部", "吴二", "3300");
        // 打印 answers with a script that opens the report page in a new window.
        Assert.Contains("window.open(\"标准工资管理_rpt.aspx\")", b.Post(p, page, ("Button10", "打印")));
        string report = b.Get("标准工资管理_rpt.aspx");
        // The report shows the wage without decimals.
        Assert.Contains("<td>周一</td><td>3300</td>", report);
        Assert.Contains("吴二", report);
        b.Post(p, page, ("关键字值", "BZ01"), ("Button3", "删除"));
        Assert.Equal(new[] { "BZ02" }, Site.Sql("SELECT 编号 FROM 人事档案 WHERE 部门='薪资甲部';"));
    }

    [Fact]
    public void PayrollAddsRowsToTheChosenMonthEditsDeletesExportsAndPrints()
    {
        // A row in month 6 of the same year must stay out of the month-5 list, export and report.
        Site.Sql("INSERT INTO 工资表 (编号,姓名,实发合计,年,月) VALUES ('GZ00','别月',100,2027,6);");
        var b = site.Login("admin", "admin");
        const string p = "工资表制作.aspx";
        string page = b.Post(p, b.Get(p), ("S_年份", "2027"), ("S_月份", "5"), ("Button1", "查询"));
        page = b.Post(p, page, ("Button2", "增加"));
        // 增加 fills the new row's year from the query.
        Assert.Equal("2027", Browser.Field(page, "_年"));
        page = b.Post(p, Browser.Form(page, 保存, ("_编号", 0, "GZ01"), ("_姓名", 0, "甲"), ("_实发合计", 0, "1000")));
        page = b.Post(p, page, ("Button2", "增加"));
        // The second added row follows the first, so it is index 1.
        page = b.Post(p, Browser.Form(page, 保存, ("_编号", 1, "GZ02"), ("_姓名", 1, "乙"), ("_实发合计", 1, "2000")));
        // Edits GZ01 at index 0.
        page = b.Post(p, Browser.Form(page, 保存, ("_实发合计", 0, "1500")));
        string id = Site.Sql("SELECT ID FROM 工资表 WHERE 编号='GZ02';")[0];
        // 工资表 rows are deleted by ID, not by 编号.
        page = b.Post(p, page, ("关键字值", id), ("Button3", "删除"));
        // GZ01 takes month 5 from the query; the rows are ordered by month.
        Assert.Equal(new[] { "GZ01|甲|1500.0|2027|5", "GZ00|别月|100.0|2027|6" },
            Site.Sql("SELECT 编号,姓名,实发合计,年,月 FROM 工资表 WHERE 年=2027 ORDER BY 月;"));
        Assert.DoesNotContain("GZ02", page);
        string sheet = b.Post(p, page, ("Button8", "导出Excel"));
        b.AssertExcel(sheet, "2027年5月", "GZ01");
        Assert.DoesNotContain("GZ00", sheet);
        Assert.Contains("window.open(\"工资表制作_rpt.aspx\")", b.Post(p, page, ("Button10", "打印")));
        string report = b.Get("工资表制作_rpt.aspx");
        Assert.Contains("<td>GZ01</td>", report);
        Assert.DoesNotContain("GZ00", report);
    }

    [Fact]
    public void DeletingTheOnlyRowOfTheLastPageShowsThePageBefore()
    {
        // Eleven rows give a last page holding one row.
        for (int i = 0; i < 11; i++) Site.Sql($"INSERT INTO 工资表 (编号,年,月) VALUES ('YD{i:D2}',2029,7);");
        var b = site.Login("admin", "admin");
        const string p = "工资表制作.aspx";
        string page = b.Post(p, b.Get(p), ("S_年份", "2029"), ("S_月份", "7"), ("Button1", "查询"));
        page = b.Post(p, page, ("Button7", "尾页"));
        Assert.Equal("YD10", Browser.Field(page, "_编号"));
        // Deletes that only row by its ID; the grid must return to page 0 and show its ten rows.
        page = b.Post(p, page, ("关键字值", Browser.Field(page, "_ID")), ("Button3", "删除"));
        Assert.Equal("0", Browser.Field(page, "页码"));
        Assert.Equal(10, Browser.Fields(page).Count(f => f.Item1 == "_ID"));
    }

    [Fact]
    public void TwoUsersPrintAndExportEachTheirOwnMonthAndDepartment()
    {
        var a = site.Login("admin", "admin");
        // Two logins of the same account give two separate sessions.
        var b = site.Login("admin", "admin");
        foreach (string p in new[] { "工资表制作", "工资表查询" })
        {
            string page = a.Post(p + ".aspx", a.Get(p + ".aspx"), ("S_年份", "2026"), ("S_月份", "3"), ("Button1", "查询"));
            a.Post(p + ".aspx", page, ("Button10", "打印"));
            // b queries another month after a printed; a's report must still show a's month.
            b.Post(p + ".aspx", b.Get(p + ".aspx"), ("S_年份", "2027"), ("S_月份", "8"), ("Button1", "查询"));
            Assert.Contains("2026年3月", a.Get(p + "_rpt.aspx"));
            a.Post(p + ".aspx", page, ("Button8", "导出Excel"));
            // b's GET between a's export and a's fetch must not change a's sheet.
            b.Get(p + ".aspx");
            Assert.Contains("2026年3月", a.Get(p + "_xls.aspx"));
        }
        Site.Sql("INSERT INTO 人事档案 (编号,部门,姓名) VALUES ('BZ11','甲标准部','甲'),('BZ12','乙标准部','乙');");
        const string s = "标准工资管理.aspx";
        string standard = a.Post(s, a.Get(s), ("S_部门", "甲标准部"), ("Button1", "查询"));
        a.Post(s, standard, ("Button10", "打印"));
        b.Post(s, b.Get(s), ("S_部门", "乙标准部"), ("Button1", "查询"));
        Assert.Contains("部门：甲标准部", a.Get("标准工资管理_rpt.aspx"));
        a.Post(s, standard, ("Button8", "导出Excel"));
        b.Get(s);
        Assert.Contains("部门：甲标准部", a.Get("标准工资管理_xls.aspx"));
    }

    [Fact]
    public void PayrollQueryListsExportsAndPrintsOnlyTheChosenMonth()
    {
        Site.Sql("INSERT INTO 工资表 (编号,姓名,年,月) VALUES ('CX01','一月',2028,1),('CX02','二月',2028,2);");
        var b = site.Login("admin", "admin");
        const string p = "工资表查询.aspx";
        string page = b.Post(p, b.Get(p), ("S_年份", "2028"), ("S_月份", "1"), ("Button1", "查询"));
        Assert.Contains("<td>CX01</td>", page);
        Assert.DoesNotContain("CX02", page);
        string sheet = b.Post(p, page, ("Button8", "导出Excel"));
        b.AssertExcel(sheet, "CX01");
        Assert.DoesNotContain("CX02", sheet);
        Assert.Contains("window.open(\"工资表查询_rpt.aspx\")", b.Post(p, page, ("Button10", "打印")));
        string report = b.Get("工资表查询_rpt.aspx");
        Assert.Contains("<td>CX01</td>", report);
        Assert.DoesNotContain("CX02", report);
    }

    [Fact]
    public void EmployeePayShowsThePersonsRowsInOrderStepsAndPrints()
    {
        // Two people share the name 郑九; YG01's payroll rows are inserted out of date order, and
        // YG02 has one row.
        Site.Sql("INSERT INTO 人事档案 (编号,部门,姓名,基本工资) VALUES ('YG01','员工甲部','郑九',4000),('YG02','员工乙部','郑九',4500);" +
                 "INSERT INTO 工资表 (编号,姓名,实发合计,年,月) VALUES ('YG01','郑九',3,2025,3),('YG01','郑九',1,2024,11),('YG01','郑九',2,2025,1),('YG02','郑九',9,2025,2);");
        var b = site.Login("admin", "admin");
        const string p = "员工工资查询.aspx";
        string page = b.Post(p, b.Get(p), ("S_姓名", "郑九"), ("Button1", "查询"));
        // The query shows the first person matching the name.
        Assert.Equal("YG01", Browser.Field(page, "_编号"));
        string[] rows = { "<td>2024</td><td>11</td>", "<td>2025</td><td>1</td>", "<td>2025</td><td>3</td>" };
        // Checks that all three rows appear, ordered by year and then month.
        void InOrder(string html) => Assert.True(rows.All(r => html.Contains(r)) && html.IndexOf(rows[0]) < html.IndexOf(rows[1]) && html.IndexOf(rows[1]) < html.IndexOf(rows[2]), html);
        InOrder(page);
        // YG02's row is not listed for YG01.
        Assert.DoesNotContain("<td>2025</td><td>2</td>", page);
        Assert.Contains("window.open(\"员工工资查询_rpt.aspx\")", b.Post(p, page, ("Button10", "打印")));
        string report = b.Get("员工工资查询_rpt.aspx");
        InOrder(report);
        Assert.Contains("<td>YG01</td>", report);
        // 下一个 steps to the next person with the same name, showing only that person's rows.
        page = b.Post(p, page, ("Button6", "下一个"));
        Assert.Equal("YG02", Browser.Field(page, "_编号"));
        Assert.Contains("<td>2025</td><td>2</td>", page);
        Assert.DoesNotContain("<td>2024</td>", page);
    }

    [Fact]
    public void ExportNeedsOnlyThePagesPermission()
    {
        Site.Sql("INSERT INTO 系统_用户 (用户名称,用户密码,用户级别,用户标识,部门名称,部门编码,尝试次数) VALUES ('工资查询员','pw','普通用户',0,'办公室','001',0);" +
                 "INSERT INTO 系统_权限 (系统标识,用户名称,模块名称) VALUES ('RK_3Q516YHW2','工资查询员','工资表查询');");
        var b = site.Login("工资查询员", "pw");
        string page = b.Get("工资表查询.aspx");
        // The user holds only 工资表查询, yet its export works.
        b.AssertExcel(b.Post("工资表查询.aspx", page, ("Button8", "导出Excel")));
        Assert.Contains("缺少访问权限", b.Get("工资表制作.aspx"));
        // The 工资表制作 export is refused like its page.
        Assert.Contains("缺少访问权限", b.Get("工资表制作_xls.aspx"));
    }
}
