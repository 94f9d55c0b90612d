/*
 * Lists the non-deleted other-income types as an HTML table and handles soft deletes requested
 * through the page's own query string. Page_Load opens one database connection that the query,
 * delete and table-building methods all share, and Page_Unload closes it. On a first load, a "del"
 * parameter is processed before the list is read, so the table in that same response already omits
 * the removed row. Errors in any step are written to lbError with their stack trace instead of
 * being thrown.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using POSMySQL.POSControl;
using MySql.Data.MySqlClient;

using System.Data;

using ClsService;


public partial class Preferences_settingOtherIncome : System.Web.UI.Page
{
    /// <summary>
    /// Shared connection, replaced in Page_Load by the one from db.EstablishConnection() and closed
    /// in Page_Unload.
    /// </summary>
    MySqlConnection conn = new MySqlConnection();
    CDBUtil db = new CDBUtil();
    PropertyService property = new PropertyService();

    public string columnHeaderColor = "#507093";
    public string summaryColor = "#EBEBEB"; 

    public bool isFull;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Language 2 is the default when the session has none, and it selects the alternate "no
        // data" text in createOtherIncomeTable.
        if (Session["LangID"] == null)
        {
            Session["LangID"] = 2;
        }

        try
        {
            int lang = Convert.ToInt32(Session["LangID"]);
            string id = "0";
            DataTable rs = new DataTable();

            // Must run before the delete and the query, because both use this connection.
            conn = db.EstablishConnection();

            #region Not Postback
            // The table is built only on the first request, so postbacks such as the add button
            // skip the query.
            if (this.Page.IsPostBack == false)
            {
                if (Request.QueryString.Get("del") != null)
                {
                    id = Request.QueryString.Get("del");
                    deleteOtherIncomeData(id);
                }

                // Passing "-1" makes getOtherIncomeData skip its ID filter and return every
                // non-deleted type.
                rs = getOtherIncomeData("-1");

                lbTable.Text = createOtherIncomeTable(rs, lang);
            }
            #endregion

        }
        catch (Exception ex)
        {
            lbError.Text = ex.Message + " : " + ex.StackTrace;
        }
    }

    protected void Page_Unload(object sender, EventArgs e)
    {
        conn.Close();
    }

    #region getOtherIncomeData
    /// <summary>
    /// Builds one query joining each income type to its sale mode, so the SaleModeName column is
    /// available to the table. Rows with no matching sale mode still appear. On failure it returns
    /// an empty table, which the caller renders as "no data".
    /// </summary>
    protected DataTable getOtherIncomeData(string id)
    {
        DataTable rs = new DataTable();
        try
        {
            string sql = "SELECT * FROM otherincometype AS oi " +
                         "LEFT JOIN salemode AS s ON(oi.SaleMode = s.SaleModeID) " +
                         "WHERE oi.deleted = 0";
            // Both "" and "-1" mean no ID filter. Any other value is placed inside IN(...), so a
            // comma-separated list such as "3,7" selects two IDs.
            if (id != "" && id != "-1")
            {
                sql += " AND oi.IncomeTypeID IN(" + id + ")";
            }
            // Rows are grouped by sale mode first, then by code and name, which sets the running
            // numbers shown in the table.
            sql += " ORDER BY oi.SaleMode,oi.IncomeCode,oi.IncomeName";
            rs = db.List(sql, conn);
        }
        catch (Exception ex)
        {
            lbError.Text = ex.Message + " : " + ex.StackTrace;
        }
        return rs;
    }
    #endregion

    #region deleteOtherIncomeData
    /// <summary>
    /// Marks the row as deleted instead of removing it, so the deleted = 0 filter hides it from the
    /// list.
    /// </summary>
    protected void deleteOtherIncomeData(string id)
    {
        String sql = "";
        string script = "";
        try
        {
            if (id != "")
            {
                // Convert.ToInt64 throws on a non-numeric id, so the exception branch handles it
                // and no UPDATE runs.
                sql = "UPDATE otherincometype SET Deleted=1 WHERE IncomeTypeID=" + Convert.ToInt64(id) +";";
                db.sqlExecute(sql, conn);
                
                // location.replace reloads the page without the "del" parameter, so refreshing the
                // browser does not repeat the delete.
                script = "alert('Delete Success.');location.replace('settingOtherIncome.aspx');";
            }
        }
        catch (Exception ex)
        {
            lbError.Text = ex.Message + " : " + ex.StackTrace;
        }

        // Runs even when script is still empty, which happens when id is "" or the update failed.
        ScriptManager.RegisterStartupScript(this, this.GetType(), "reference_script", script, true);
    }
    #endregion

    #region createOtherIncomeTable
    /// <summary>
    /// Returns the table markup as one string for lbTable. If an exception occurs midway, the
    /// partly built string is returned without its closing tag.
    /// </summary>
    protected string createOtherIncomeTable(DataTable rs, int lang)
    {
        string txt = "";
        string nodata = "No data.";

        string type = "";
        string isdefault = "";
        string vattype = "";
        string activated = "";

        decimal incomeAmount = 0;

        // Only the first property row is used, and its CurrencyFormat string formats every amount.
        DataTable rsProperty = property.getProperty(db, conn);

        try
        {
            if (lang == 2) { nodata = "ไม่มีข้อมูล"; }

            txt += "<table>";

            txt += "<tr class='smallTdHeader' style='min-width: 980px; color: White; background-color: #507093;font-weight: bold; height: 40px;'>";
            txt += "<th align='center' style='min-width: 60px;'>#</th>";
            txt += "<th align='center' style='min-width: 120px;'>Other Income Code</th>";
            txt += "<th align='center' style='min-width: 180px;'>Other Income Name</th>";
            txt += "<th align='center' style='min-width: 120px;'>Sale Mode</th>";
            txt += "<th align='center' style='min-width: 120px;'>Other Income Amount</th>";
            txt += "<th align='center' style='min-width: 80px;'>Amount or Percent</th>";
            txt += "<th align='center' style='min-width: 120px;'>Is Default</th>";
            txt += "<th align='center' style='min-width: 120px;'>VAT Type</th>";
            txt += "<th align='center' style='min-width: 60px;'>Activate</th>";
            txt += "<th align='center' style='min-width: 60px;'>Edit</th>";
            txt += "<th align='center' style='min-width: 60px;'>Delete</th>";
            txt += "</tr>";

            // An empty result gives a single row spanning all 11 columns.
            if (rs.Rows.Count == 0)
            {
                #region No Data
                txt += "<tr style='min-width:980px;height: 23px;'>";
                txt += "<td colspan='11' align='center'>" + nodata + "</td>";
                txt += "</tr>";
                #endregion
            }
            else
            {
                #region Have Data
                for (int r = 0; r < rs.Rows.Count; r++)
                {
                    #region Convert Data
                    // A database null reads as "", so a missing amount is shown as 0.
                    if (rs.Rows[r]["IncomeAmount"].ToString() != "")
                    {
                        incomeAmount = Convert.ToDecimal(rs.Rows[r]["IncomeAmount"]);
                    }
                    else
                    {
                        incomeAmount = 0;
                    }

                    // Only "0" means a fixed amount. Every other value, including empty, is shown
                    // as a percentage.
                    if (rs.Rows[r]["AmountOrPercent"].ToString() == "0")
                    {
                        type = "Amount";
                    }else
                    {
                        type = "%";
                    }

                    if (rs.Rows[r]["IsDefaultIncome"].ToString() == "0")
                    {
                        isdefault = "&nbsp;";
                    }
                    else
                    {
                        isdefault = "<img src='../images/checkbl.gif' />";
                    }

                    if (rs.Rows[r]["VATType"].ToString() == "0")
                    {
                        vattype = "No VAT";
                    }else if (rs.Rows[r]["VATType"].ToString() == "1")
                    {
                        vattype = "Include VAT";
                    }
                    else if (rs.Rows[r]["VATType"].ToString() == "2")
                    {
                        vattype = "Exclude VAT";
                    }

                    if (rs.Rows[r]["Activated"].ToString() == "0")
                    {
                        activated = "<img src='../images/crossbl.gif' />";
                    }
                    else
                    {
                        activated = "<img src='../images/checkbl.gif' />";
                    }
                    #endregion

                    txt += "<tr>";
                    // The number shown is the row's position in the result plus one, not its
                    // IncomeTypeID.
                    txt += "<td align='center' style='padding-left:10px;'>" + (r + 1) + "</td>";
                    // Code, name and sale mode come from the database and are HTML-encoded before
                    // they are inserted.
                    txt += "<td align='left'>" + HttpUtility.HtmlEncode(rs.Rows[r]["IncomeCode"].ToString()) + "</td>";
                    txt += "<td align='left'>" + HttpUtility.HtmlEncode(rs.Rows[r]["IncomeName"].ToString()) + "</td>";
                    txt += "<td align='left'>" + HttpUtility.HtmlEncode(rs.Rows[r]["SaleModeName"].ToString()) + "</td>";
                    // Applies a .NET custom format. For example, "#,##0.00" turns 1234.5 into
                    // "1,234.50".
                    txt += "<td align='right'>" + incomeAmount.ToString(rsProperty.Rows[0]["CurrencyFormat"].ToString()) + "</td>";
                    txt += "<td align='center'>" + type + "</td>";
                    txt += "<td align='center'>" + isdefault + "</td>";
                    txt += "<td align='center'>" + vattype + "</td>";
                    txt += "<td align='center'>" + activated + "</td>";
                    // The edit and delete links both pass IncomeTypeID, and addOtherIncome.aspx
                    // and Page_Load read it from the query string.
                    txt += "<td align='center' style='padding-left:10px;'><a href='addOtherIncome.aspx?edit=" + rs.Rows[r]["IncomeTypeID"].ToString() + "'>Edit</a></td>";
                    // The browser confirm box cancels the navigation when the user declines, so
                    // Page_Load never sees a "del" parameter.
                    txt += "<td align='center' style='padding-left:10px;'><a href='settingOtherIncome.aspx?del=" + rs.Rows[r]["IncomeTypeID"].ToString() + "' OnClick='return confirm(\"Do you want to delete?\");'>Delete</></td>";
                    txt += "</tr>";
                }
                #endregion
            }

            txt += "</table>";
        }
        catch (Exception ex)
        {
            lbError.Text = ex.Message + " : " + ex.StackTrace;
        }

        return txt;
    }
    #endregion

    protected void linAddOtherIncome_Click(object sender, EventArgs e)
    {
        // The "add=1" parameter opens addOtherIncome.aspx for a new entry, while the table's edit
        // links use "edit" instead.
        Response.Redirect("addOtherIncome.aspx?add=1");
    }
}
