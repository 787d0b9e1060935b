namespace Workflow
{
    partial class frmPurchaseOrsers
    {
        private void MenuItem_ys_Click(object sender, System.EventArgs e)
        {
            try
            {
                // These are the account-set IDs for the company. If there are none, the handler
                // stops with a message.
                System.Data.DataTable dtZt = PurchaseApplyObject.PurchaseApply.GetZtid(_CompanyID).ZtidList;
                if (dtZt == null || dtZt.Rows.Count < 1)
                {
                    System.Windows.Forms.MessageBox.Show("获得帐套ID失败,未知错误!", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return;
                }
                string lib_idcode = "";
                string ztid = "";
                string fpcid = "";
                string fname = "";
                string isgu = "1";
                // The keys are supplier IDs. Repeats overwrite, so Count is the number of distinct
                // suppliers.
                System.Collections.Hashtable ht = new System.Collections.Hashtable();
                // With several account sets the user picks one in frmYsyf. The rest runs later in
                // the GetZt callback, because Show does not wait, and this handler's try/catch no
                // longer surrounds it.
                if (dtZt.Rows.Count > 1)
                {
                    Workflow.frmYsyf f = new frmYsyf(dtZt);
                    f.GetZt += new PurchaseApplyObject.Del_OneParam(delegate(object o)
                                                             {
                                                                 ztid = o.ToString();
                                                                 // When all products share one supplier, the values
                                                                 // left by the last pass are that supplier.
                                                                 foreach (PurchaseApplyObject.Products li in this._PurchaseApply.ProductsDetails)
                                                                 {
                                                                     ht[li.Supplierid] = li.SupplierName;
                                                                     fpcid = li.Supplierid.ToString();
                                                                     fname = li.SupplierName;
                                                                 }
                                                                 // With several suppliers, the supplier comes from
                                                                 // the selected grid row instead.
                                                                 if (ht.Count > 1)
                                                                 {
                                                                     int rowCount = this.gridMercantileBill.Selection.GetSelectionRegion().GetRowsIndex().Length;
                                                                     // Exactly one row must be selected.
                                                                     if (rowCount != 1)
                                                                     {
                                                                         System.Windows.Forms.MessageBox.Show("请选择查看的行!", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                                                                         return;
                                                                     }
                                                                     int ro = this.gridMercantileBill.Selection.GetSelectionRegion().GetRowsIndex()[0];

                                                                     // Column 5 holds the supplier name, and _purveyIDs
                                                                     // maps that name to its ID.
                                                                     fpcid = _purveyIDs[this.gridMercantileBill[ro, 5].Value.ToString()].ToString();
                                                                     fname = this.gridMercantileBill[ro, 5].Value.ToString();
                                                                 }
                                                                 bool handled = false;
                                                                 // A Lib_Idcode of "-1" or blank, after trimming,
                                                                 // means the company ID is sent with isgu "0".
                                                                 // Otherwise Lib_Idcode is sent with isgu "1".
                                                                 if (this._PurchaseApply.Lib_Idcode.Trim() == "-1" || this._PurchaseApply.Lib_Idcode.Trim() == "")
                                                                 {
                                                                     lib_idcode = this._PurchaseApply.Companyid;
                                                                     isgu = "0";
                                                                 }
                                                                 else
                                                                 {
                                                                     lib_idcode = this._PurchaseApply.Lib_Idcode;
                                                                     isgu = "1";
                                                                 }
                                                                 // For lib "L1", account set "3", supplier "S9" named
                                                                 // "X" and isgu "1", this sends
                                                                 // "@ysyf@:L1#3#S9#X#1#应收".
                                                                 this._validatedRights("@ysyf@:" + lib_idcode + "#" + ztid + "#" + fpcid + "#" + fname + "#" + isgu + "#应收", ref handled, false);
                                                             });
                    f.Show();
                }
                else
                {
                    // With a single account set, its ID is the first column of the only row and no
                    // dialog is shown.
                    ztid = dtZt.Rows[0][0].ToString();
                    foreach (PurchaseApplyObject.Products li in this._PurchaseApply.ProductsDetails)
                    {
                        ht[li.Supplierid] = li.SupplierName;
                        fpcid = li.Supplierid.ToString();
                        fname = li.SupplierName;
                    }
                    if (ht.Count > 1)
                    {
                        int rowCount = this.gridMercantileBill.Selection.GetSelectionRegion().GetRowsIndex().Length;
                        if (rowCount != 1)
                        {
                            System.Windows.Forms.MessageBox.Show("请选择查看的行!", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                            return;
                        }
                        int ro = this.gridMercantileBill.Selection.GetSelectionRegion().GetRowsIndex()[0];

                        fpcid = _purveyIDs[this.gridMercantileBill[ro, 5].Value.ToString()].ToString();
                        fname = this.gridMercantileBill[ro, 5].Value.ToString();
                    }
                    bool handled = false;
                    if (this._PurchaseApply.Lib_Idcode.Trim() == "-1" || this._PurchaseApply.Lib_Idcode.Trim() == "")
                    {
                        lib_idcode = this._PurchaseApply.Companyid;
                        isgu = "0";
                    }
                    else
                    {
                        lib_idcode = this._PurchaseApply.Lib_Idcode;
                        isgu = "1";
                    }
                    this._validatedRights("@ysyf@:" + lib_idcode + "#" + ztid + "#" + fpcid + "#" + fname + "#" + isgu + "#应收", ref handled, false);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// This is the same as MenuItem_ys_Click except that the command ends in "#应付".
        /// </summary>
        private void MenuItem_yf_Click(object sender, System.EventArgs e)
        {
            try
            {
                System.Data.DataTable dtZt = PurchaseApplyObject.PurchaseApply.GetZtid(_CompanyID).ZtidList;
                if (dtZt == null || dtZt.Rows.Count < 1)
                {
                    System.Windows.Forms.MessageBox.Show("获得帐套ID失败,未知错误!", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return;
                }
                string lib_idcode = "";
                string ztid = "";
                string fpcid = "";
                string fname = "";
                string isgu = "1";
                System.Collections.Hashtable ht = new System.Collections.Hashtable();
                if (dtZt.Rows.Count > 1)
                {
                    // The steps below run only after the user picks an account set in frmYsyf.
                    Workflow.frmYsyf f = new frmYsyf(dtZt);
                    f.GetZt += new PurchaseApplyObject.Del_OneParam(delegate(object o)
                                                             {
                                                                 ztid = o.ToString();
                                                                 foreach (PurchaseApplyObject.Products li in this._PurchaseApply.ProductsDetails)
                                                                 {
                                                                     ht[li.Supplierid] = li.SupplierName;
                                                                     fpcid = li.Supplierid.ToString();
                                                                     fname = li.SupplierName;
                                                                 }
                                                                 if (ht.Count > 1)
                                                                 {
                                                                     int rowCount = this.gridMercantileBill.Selection.GetSelectionRegion().GetRowsIndex().Length;
                                                                     if (rowCount != 1)
                                                                     {
                                                                         System.Windows.Forms.MessageBox.Show("请选择查看的行!", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                                                                         return;
                                                                     }
                                                                     int ro = this.gridMercantileBill.Selection.GetSelectionRegion().GetRowsIndex()[0];

                                                                     fpcid = _purveyIDs[this.gridMercantileBill[ro, 5].Value.ToString()].ToString();
                                                                     fname = this.gridMercantileBill[ro, 5].Value.ToString();
                                                                 }
                                                                 bool handled = false;
                                                                 if (this._PurchaseApply.Lib_Idcode.Trim() == "-1" || this._PurchaseApply.Lib_Idcode.Trim() == "")
                                                                 {
                                                                     lib_idcode = this._PurchaseApply.Companyid;
                                                                     isgu = "0";
                                                                 }
                                                                 else
                                                                 {
                                                                     lib_idcode = this._PurchaseApply.Lib_Idcode;
                                                                     isgu = "1";
                                                                 }
                                                                 this._validatedRights("@ysyf@:" + lib_idcode + "#" + ztid + "#" + fpcid + "#" + fname + "#" + isgu + "#应付", ref handled, false);
                                                             });
                    f.Show();
                }
                else
                {
                    ztid = dtZt.Rows[0][0].ToString();
                    foreach (PurchaseApplyObject.Products li in this._PurchaseApply.ProductsDetails)
                    {
                        ht[li.Supplierid] = li.SupplierName;
                        fpcid = li.Supplierid.ToString();
                        fname = li.SupplierName;
                    }
                    if (ht.Count > 1)
                    {
                        int rowCount = this.gridMercantileBill.Selection.GetSelectionRegion().GetRowsIndex().Length;
                        if (rowCount != 1)
                        {
                            System.Windows.Forms.MessageBox.Show("请选择查看的行!", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                            return;
                        }
                        int ro = this.gridMercantileBill.Selection.GetSelectionRegion().GetRowsIndex()[0];

                        fpcid = _purveyIDs[this.gridMercantileBill[ro, 5].Value.ToString()].ToString();
                        fname = this.gridMercantileBill[ro, 5].Value.ToString();
                    }
                    bool handled = false;
                    if (this._PurchaseApply.Lib_Idcode.Trim() == "-1" || this._PurchaseApply.Lib_Idcode.Trim() == "")
                    {
                        lib_idcode = this._PurchaseApply.Companyid;
                        isgu = "0";
                    }
                    else
                    {
                        lib_idcode = this._PurchaseApply.Lib_Idcode;
                        isgu = "1";
                    }
                    this._validatedRights("@ysyf@:" + lib_idcode + "#" + ztid + "#" + fpcid + "#" + fname + "#" + isgu + "#应付", ref handled, false);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Grid row i shows ProductsDetails[i - 2]. A row is locked when its product is not found
        /// in _BreedList or _BreedList is empty. Any error ends the loop silently, leaving later
        /// rows unchanged.
        /// </summary>
        private void SetRowUpdate()//限制品种
        {
            try
            {
                for (int i = 2; i < this.gridMercantileBill.Rows.Count; i++)
                {
                    if (_BreedList[this._PurchaseApply.ProductsDetails[i - 2].Productid] == null || _BreedList.Count == 0)
                    {
                        for (int j = 0; j < this.gridMercantileBill.Columns.Count; j++)
                        {
                            // Column 26 is never locked, here or in SetCHZApplyUpdate.
                            if (j != 26)
                            {
                                this.gridMercantileBill[i, j].Editor = null;
                                // Rows are marked by their index as a string, for example row 2 as
                                // "2".
                                this._NotDoubleClick[i.ToString()] = "true";
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// This reverses the locks: it clears every row mark and restores editors for columns 7 to
        /// 20 and 25. Other columns keep whatever editor they have.
        /// </summary>
        private void SetForceUpdate()
        {
            for (int i = 2; i < this.gridMercantileBill.Rows.Count; i++)
            {
                this._NotDoubleClick.Remove(i.ToString());
                this.gridMercantileBill[i, 7].Editor = this.Editor_double;
                this.gridMercantileBill[i, 8].Editor = this.Editor_double;
                this.gridMercantileBill[i, 9].Editor = this.Editor_string;
                this.gridMercantileBill[i, 10].Editor = this.Editor_string;
                this.gridMercantileBill[i, 11].Editor = this.Editor_double;
                this.gridMercantileBill[i, 12].Editor = this.Editor_double;
                this.gridMercantileBill[i, 13].Editor = this.Editor_double;
                this.gridMercantileBill[i, 14].Editor = this.Combobox_Payment;
                this.gridMercantileBill[i, 15].Editor = this.Editor_double;
                this.gridMercantileBill[i, 16].Editor = this.Combobox_Transport;
                this.gridMercantileBill[i, 17].Editor = this.Editor_datetime;
                this.gridMercantileBill[i, 18].Editor = this.Combobox_PayWay;
                this.gridMercantileBill[i, 19].Editor = this.Editor_double;
                this.gridMercantileBill[i, 20].Editor = this.Editor_string;
                this.gridMercantileBill[i, 25].Editor = this.Combobox_Motive;
            }
        }
        /// <summary>
        /// Four rules are applied in order, chosen by the right flags. A later rule can reopen
        /// columns an earlier one locked, and an exception skips the remaining rules.
        /// </summary>
        private void SetCHZApplyUpdate(string paramProduct)
        {
            try
            {
                // With no rights at all, rows whose product ID appears inside paramProduct are
                // locked. This is a substring match, so "P10" also locks product "P1". An empty
                // paramProduct skips this rule.
                if (paramProduct.Length > 0 && _IsApplyRight == false && _IsAuditingRight == false && _IsCwApply == false)
                {
                    for (int i = 0; i < _PurchaseApply.ProductsDetails.Count; i++)
                    {
                        if (paramProduct.IndexOf(_PurchaseApply.ProductsDetails[i].Productid) >= 0)
                        {
                            for (int j = 0; j < this.gridMercantileBill.Columns.Count; j++)
                            {
                                if (j != 26)
                                {
                                    this.gridMercantileBill[i + 2, j].Editor = null;
                                    this._NotDoubleClick[(i + 2).ToString()] = "true";
                                }
                            }
                        }
                    }
                }
                // Apply right without auditing uses the same lock as SetRowUpdate.
                if (_IsApplyRight == true && _IsAuditingRight == false)
                {
                    for (int i = 2; i < this.gridMercantileBill.Rows.Count; i++)
                    {
                        if (_BreedList[_PurchaseApply.ProductsDetails[i - 2].Productid] == null || _BreedList.Count == 0)
                        {
                            for (int j = 0; j < this.gridMercantileBill.Columns.Count; j++)
                            {
                                if (j != 26)
                                {
                                    this.gridMercantileBill[i, j].Editor = null;
                                    this._NotDoubleClick[i.ToString()] = "true";
                                }
                            }
                        }
                    }
                }
                // Applied after the lock above, this reopens columns 13 and 19 as numeric editors.
                // The row marks set earlier stay.
                if (_IsCwApply == true && _IsApplyRight == true && _IsAuditingRight == false)
                {
                    for (int i = 2; i < this.gridMercantileBill.Rows.Count; i++)
                    {
                        this.gridMercantileBill[i, 13].Editor = this.Editor_double;
                        this.gridMercantileBill[i, 19].Editor = this.Editor_double;
                    }
                }
                // With only the cw right, every product row is locked except columns 13, 19 and
                // 26, but the row is still marked.
                if (_IsCwApply == true && _IsAuditingRight == false && _IsApplyRight == false)
                {
                    for (int i = 0; i < _PurchaseApply.ProductsDetails.Count; i++)
                    {
                        for (int j = 0; j < this.gridMercantileBill.Columns.Count; j++)
                        {
                            if (j != 26 && j != 13 && j != 19)
                            {
                                this.gridMercantileBill[i + 2, j].Editor = null;
                                this._NotDoubleClick[(i + 2).ToString()] = "true";
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }
        #region 自定义cell
        /// <summary>
        /// This is a red, bold, centred, borderless header in 8 pt sans serif with wrapping.
        /// Click-sorting is turned off.
        /// </summary>
        private class MyHeader : SourceGrid.Cells.ColumnHeader
        {
            public MyHeader(object value)
                : base(value)
            {
                SourceGrid.Cells.Views.ColumnHeader vHeader = new SourceGrid.Cells.Views.ColumnHeader();
                vHeader.BackColor = System.Drawing.Color.Red;
                vHeader.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8, System.Drawing.FontStyle.Bold);
                vHeader.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                vHeader.Border = DevAge.Drawing.RectangleBorder.NoBorder;
                vHeader.WordWrap = true;
                this.View = vHeader;
                AutomaticSortEnabled = false;
            }

            /// <summary>
            /// The font colour is applied to the view that the other constructor built.
            /// </summary>
            public MyHeader(object value, System.Drawing.Color fontColor)
                : this(value)
            {
                this.View.ForeColor = fontColor;
            }
        }
        /// <summary>
        /// Each cell gets its own 9 pt "新宋体" view. The second constructor also attaches an editor.
        /// </summary>
        private class MyCell : SourceGrid.Cells.Cell
        {
            public MyCell(object value)
                : base(value)
            {
                SourceGrid.Cells.Views.Cell viewCell = new SourceGrid.Cells.Views.Cell();
                // If this font family is not installed, the FontFamily constructor throws
                // ArgumentException.
                viewCell.Font = new System.Drawing.Font(new System.Drawing.FontFamily("新宋体"), 9, System.Drawing.FontStyle.Regular);
                this.View = viewCell;
            }
            public MyCell(object value, SourceGrid.Cells.Editors.EditorBase eb)
                : base(value, eb)
            {
                SourceGrid.Cells.Views.Cell viewCell = new SourceGrid.Cells.Views.Cell();
                viewCell.Font = new System.Drawing.Font(new System.Drawing.FontFamily("新宋体"), 9, System.Drawing.FontStyle.Regular);
                this.View = viewCell;
            }
        }
        #endregion
    }
}
