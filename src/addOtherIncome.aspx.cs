/*
 * Adds or edits one otherincometype row, choosing edit mode whenever the edit query-string key is
 * present. On first load it fills the sale-mode list and, when editing, copies the matching row
 * into the form controls; the save handler writes the form back with an INSERT or UPDATE and
 * returns to settingOtherIncome.aspx. One connection field opened in Page_Load is shared by the
 * handlers and closed in Page_Unload, so the save click relies on Page_Load having opened it
 * earlier in the same request. Errors in either step are shown in lbError instead of propagating.
 */
using System;
using POSMySQL.POSControl;
using MySql.Data.MySqlClient;

using System.Data;

public partial class Preferences_addOtherIncome : System.Web.UI.Page
{
    MySqlConnection conn = new MySqlConnection();
    CDBUtil db = new CDBUtil();

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            conn = db.EstablishConnection();

            #region Not Postback
            // Binding only on the first request keeps the user's postback selections, which
            // rebinding would reset.
            if (this.Page.IsPostBack == false)
            {
                ddlSaleMode.DataSource = db.List("SELECT * FROM salemode ORDER BY SaleModeID", conn);
                ddlSaleMode.DataBind();

                if (Request.QueryString.Get("edit") != null)
                {
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM otherincometype WHERE IncomeTypeID=@id", conn);
                    cmd.Parameters.AddWithValue("@id", Request.QueryString.Get("edit"));
                    DataTable rs = new DataTable();
                    new MySqlDataAdapter(cmd).Fill(rs);

                    // If the id matches no row, Rows[0] throws and the catch shows the message.
                    txtIncomeCode.Text = rs.Rows[0]["IncomeCode"].ToString();
                    txtIncomeName.Text = rs.Rows[0]["IncomeName"].ToString();
                    ddlSaleMode.SelectedValue = rs.Rows[0]["SaleMode"].ToString();
                    txtIncomeAmount.Text = rs.Rows[0]["IncomeAmount"].ToString();
                    ddlAmountOrPercent.SelectedValue = rs.Rows[0]["AmountOrPercent"].ToString();
                    // Flags are stored as 0 or 1; any value other than "0", such as "1", checks
                    // the box.
                    chkIsDefaultIncome.Checked = rs.Rows[0]["IsDefaultIncome"].ToString() != "0";
                    ddlVATType.SelectedValue = rs.Rows[0]["VATType"].ToString();
                    chkActivated.Checked = rs.Rows[0]["Activated"].ToString() != "0";
                }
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

    #region btnSave_Click
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            string sql = "INSERT INTO otherincometype (IncomeCode,IncomeName,SaleMode,IncomeAmount,AmountOrPercent,IsDefaultIncome,VATType,Activated) " +
                         "VALUES (@code,@name,@salemode,@amount,@percent,@isdefault,@vattype,@activated)";
            if (Request.QueryString.Get("edit") != null)
            {
                sql = "UPDATE otherincometype SET IncomeCode=@code,IncomeName=@name,SaleMode=@salemode,IncomeAmount=@amount," +
                      "AmountOrPercent=@percent,IsDefaultIncome=@isdefault,VATType=@vattype,Activated=@activated WHERE IncomeTypeID=@id";
            }

            MySqlCommand cmd = new MySqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@id", Request.QueryString.Get("edit"));
            cmd.Parameters.AddWithValue("@code", txtIncomeCode.Text);
            cmd.Parameters.AddWithValue("@name", txtIncomeName.Text);
            cmd.Parameters.AddWithValue("@salemode", ddlSaleMode.SelectedValue);
            // A non-numeric amount makes Convert.ToDecimal throw, so nothing is saved and the
            // error is shown.
            cmd.Parameters.AddWithValue("@amount", Convert.ToDecimal(txtIncomeAmount.Text));
            cmd.Parameters.AddWithValue("@percent", ddlAmountOrPercent.SelectedValue);
            cmd.Parameters.AddWithValue("@isdefault", chkIsDefaultIncome.Checked ? 1 : 0);
            cmd.Parameters.AddWithValue("@vattype", ddlVATType.SelectedValue);
            cmd.Parameters.AddWithValue("@activated", chkActivated.Checked ? 1 : 0);
            cmd.ExecuteNonQuery();

            // Passing false lets the response finish without aborting the thread, so the redirect
            // does not land in the catch.
            Response.Redirect("settingOtherIncome.aspx", false);
        }
        catch (Exception ex)
        {
            lbError.Text = ex.Message + " : " + ex.StackTrace;
        }
    }
    #endregion
}
