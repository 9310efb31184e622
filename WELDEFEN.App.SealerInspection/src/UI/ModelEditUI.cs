/*
 * Manages the in-memory list of model configurations held in Global.Models, letting the user add,
 * delete, reorder, inspect and edit entries, then save them. The list box on the left mirrors
 * Global.Models and is rebuilt from it after structural changes. The property grid on the right
 * edits whichever ModelConfig is selected, in place. Larger edits go through a separate editor
 * form that works on the same live instance. A JSON snapshot taken before that form opens lets a
 * Cancel put the previous values back at the same position in the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WELDEFEN.App.SealerInspection.AIModule;
using WELDEFEN.UIControls;
using LotusAPI;

namespace WELDEFEN.App.SealerInspection.UI
{
    /// <summary>
    /// The layout has a 32 px toolbar row spanning both columns, then a 200 px list column beside a
    /// property grid that takes the remaining width.
    /// </summary>
    public class ModelEditUI : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ListBox lbModelList;
        private WELDEFEN.UIControls.Panel panel1;
        private WELDEFEN.UIControls.Panel panel2;
        private PropertyGrid pgrid;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private WELDEFEN.UIControls.Button btAdd;
        private WELDEFEN.UIControls.Button btDelete;
        private WELDEFEN.UIControls.Button btEdit;
        private WELDEFEN.UIControls.Button btSave;
        private System.Windows.Forms.ImageList imageList1;
        private WELDEFEN.UIControls.Button btUp;
        private WELDEFEN.UIControls.Button btDown;

        public ModelEditUI()
        {
            InitializeComponent();
            // The list is filled on Load rather than in the constructor, so Global.Models is read
            // when the control is first shown, not when it is constructed.
            Load += (o, e) => RefreshModelListView();
        }

        /// <summary>
        /// Global.Models is the source of truth, and the list box is rebuilt from it after every
        /// change. The rebuild clears the selection, so callers that need one set SelectedIndex
        /// again afterwards.
        /// </summary>
        private void RefreshModelListView()
        {
            lbModelList.Items.Clear();
            // ToArray copies the entries, so the list box holds the same ModelConfig instances but
            // not the list itself; with no DisplayMember set, each item is shown by its ToString
            // text.
            lbModelList.Items.AddRange(Global.Models.ToArray());
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            try
            {
                ModelConfig mconf = new ModelConfig();
                // Numbering starts at 1, so the first model added to an empty list is Model1.
                int idx = 1;
                // Picks the lowest unused number. For example, with Model1 and Model3 present this
                // yields Model2 with CarNumber 2, so names do not collide.
                while (Global.Models.Find(x => x.ModelName == $"Model{idx}") != null)
                {
                    idx++;
                }
                mconf.ModelName = $"Model{idx}";
                // Only names are checked for collisions; CarNumber simply copies the number chosen
                // for the name.
                mconf.CarNumber = idx;
                Global.Models.Add(mconf);
                RefreshModelListView();
            }
            catch (Exception ex)
            {
                // Any exception is reported in an error dialog instead of leaving the click
                // handler.
                DialogUtils.ShowErrMsg(ex.Message);
            }
        }

        private void lbModelList_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A missing or non-ModelConfig selection yields null, which empties the grid. The
                // grid edits the selected instance directly, so its changes reach Global.Models at
                // once.
                pgrid.SelectedObject = lbModelList.SelectedItem as ModelConfig;
            }
            catch (Exception)
            {
                pgrid.SelectedObject = null;
            }
        }

        private void btSave_Click(object sender, EventArgs e)
        {
            // Additions, deletions, reordering and edits stay in memory until this point.
            Global.SaveModelSettings();
        }

        private void pgrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The list box shows each model by its text, so only a rename requires a rebuild.
            // Other property edits change nothing that is shown in the list.
            if (e.ChangedItem.PropertyDescriptor.Name == nameof(ModelConfig.ModelName))
            {
                RefreshModelListView();
            }
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                var model = lbModelList.SelectedItem as ModelConfig;
                // With nothing selected, the method returns before any prompt and before the
                // refresh below.
                if (model == null) return;

                // Both prompts must succeed, first the permission check and then the yes/no
                // confirmation; declining either leaves the model and its folder untouched.
                if (DialogUtils.AskForPermission())
                {
                    if (DialogUtils.AskForConfirmation("이 모델을 삭제 하시겠습니까?"))
                    {
                        // The model is removed from memory before its data folder is deleted.
                        // Failures in either step are ignored, and the list is rebuilt from
                        // Global.Models regardless.
                        try { Global.Models.Remove(model); } catch (Exception) { }
                        // The second argument makes the delete recursive, removing every file and
                        // subfolder under the model's data directory.
                        try { System.IO.Directory.Delete(model.ModelDataDirectory, true); } catch (Exception) { }
                        lbModelList.Items.RemoveAt(lbModelList.SelectedIndex);
                    }
                }
                // The refresh also runs when a prompt is declined, which clears the current
                // selection.
                RefreshModelListView();
            }
            catch (Exception) { }
        }

        private void btRemoveAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (DialogUtils.AskForPermission())
                {
                    Global.Models.Clear();
                    File.Delete(Global.GetModelSettingPath());
                    RefreshModelListView();
                }
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErrMsg(ex.Message);
            }
        }

        private void btEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // Only one editor may be open at a time, so the form name acts as the guard. It
                // must match the name assigned to the editor below.
                foreach (var f in Application.OpenForms)
                {
                    // Application.OpenForms covers the whole application, so an editor opened from
                    // another instance of this control also blocks this one.
                    if (((Form)f).Name == "ModelConfigEditor") return;
                }

                if (lbModelList.SelectedItem == null) return;

                // The editor works on this live instance, so a JSON snapshot of its public
                // instance members is taken before the editor opens. On Cancel, that snapshot is
                // the only copy of the previous values.
                ModelConfig crrModel = lbModelList.SelectedItem as ModelConfig;
                // The cancel handler looks up the model's position when the editor closes and puts
                // the restored copy back at that slot, since the list may change meanwhile.
                Json json = JsonUtils.ToJson(crrModel, BindingFlags.Public | BindingFlags.Instance);
                FormDetectorEditor formEditor = new FormDetectorEditor(crrModel);
                formEditor.Name = "ModelConfigEditor";
                // Show is modeless, so this method returns at once and the FormClosed handler
                // below performs any rollback later.
                formEditor.Show(this);
                formEditor.FormClosed += (oo, ee) =>
                {
                    // The Cancelled button was Clicked.
                    if (formEditor.DialogResult == DialogResult.Cancel)
                    {
                        int idx = Global.Models.IndexOf(crrModel);
                        // If the model left Global.Models while the editor was open, there is no
                        // slot to restore into and the cancel changes nothing.
                        if (idx < 0) return;
                        // The edited object is replaced rather than patched. Its properties are
                        // restored from the snapshot by removing the edited instance and inserting
                        // a fresh deserialized one at the same slot.
                        Global.Models.RemoveAt(idx);
                        // Read rebuilds the object with the same public-instance member set that
                        // ToJson captured, so only those members are restored.
                        crrModel = JsonUtils.Read<ModelConfig>(json, BindingFlags.Public | BindingFlags.Instance);
                        // The deserialized copy runs Init before rejoining the list, because it is
                        // freshly built from the snapshot.
                        crrModel.Init();
                        Global.Models.Insert(idx, crrModel);
                        RefreshModelListView();
                        // Reselecting after the rebuild points the property grid, through
                        // SelectedIndexChanged, at the restored copy instead of the discarded
                        // instance.
                        lbModelList.SelectedIndex = idx;
                    }
                };
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErrMsg(ex.Message);
            }
        }

        private void lbModelList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click takes the same path as the Edit button, including its single-editor
            // and selection checks.
            btEdit_Click(null, null);
        }

        private void btUp_Click(object sender, EventArgs e)
        {
            try
            {
                int idx = lbModelList.SelectedIndex;
                // The first item cannot move up. For example, with 3 models only indices 1 and 2
                // pass this check.
                if (idx < 1 || idx >= Global.Models.Count) return;
                var temp = Global.Models[idx];
                Global.Models[idx] = Global.Models[idx - 1];
                Global.Models[idx - 1] = temp;

                RefreshModelListView();
                // Reselecting at the new index keeps the moved model highlighted, so repeated
                // clicks keep moving the same item; for example, index 2 becomes 1.
                lbModelList.SelectedIndex = idx - 1;
            }
            catch (Exception ex)
            {
                // Errors here are only logged, whereas Add and Edit show them in a dialog.
                Logger.Error(ex.Message);
            }
        }

        private void btDown_Click(object sender, EventArgs e)
        {
            try
            {
                int idx = lbModelList.SelectedIndex;
                // The last item cannot move down. For example, with 3 models only indices 0 and 1
                // pass this check.
                if (idx < 0 || idx >= Global.Models.Count - 1) return;
                var temp = Global.Models[idx];
                Global.Models[idx] = Global.Models[idx + 1];
                Global.Models[idx + 1] = temp;
                
                RefreshModelListView();
                // Same as moving up but in the other direction; for example, index 0 becomes 1 and
                // stays selected.
                lbModelList.SelectedIndex = idx + 1;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The toolbar table has seven columns: four 32 px icon buttons (add, delete, up, down), a
        /// 96 px Edit button, a stretching spacer, and a 96 px Save button at the right edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new WELDEFEN.UIControls.Panel();
            this.lbModelList = new System.Windows.Forms.ListBox();
            this.panel2 = new WELDEFEN.UIControls.Panel();
            this.pgrid = new PropertyGrid();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btAdd = new WELDEFEN.UIControls.Button();
            this.btDelete = new WELDEFEN.UIControls.Button();
            this.btEdit = new WELDEFEN.UIControls.Button();
            this.btUp = new WELDEFEN.UIControls.Button();
            this.btDown = new WELDEFEN.UIControls.Button();
            this.btSave = new WELDEFEN.UIControls.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(5);
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(682, 452);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.panel1.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.panel1.BorderRadius = 5;
            this.panel1.BorderWidth = 0;
            this.panel1.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.panel1.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.panel1.Controls.Add(this.lbModelList);
            this.panel1.DebugMode = false;
            this.panel1.EnableClick = true;
            this.panel1.EnableDoubleClick = true;
            this.panel1.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.panel1.ForeColor1 = System.Drawing.Color.FromArgb(0, 44, 55);
            this.panel1.Image = null;
            this.panel1.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.panel1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.panel1.Location = new System.Drawing.Point(5, 37);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(5);
            this.panel1.Size = new System.Drawing.Size(200, 410);
            this.panel1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.panel1.TabIndex = 1;
            // 
            // lbModelList
            // 
            this.lbModelList.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.lbModelList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbModelList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbModelList.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lbModelList.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.lbModelList.FormattingEnabled = true;
            this.lbModelList.IntegralHeight = false;
            this.lbModelList.ItemHeight = 21;
            this.lbModelList.Location = new System.Drawing.Point(5, 5);
            this.lbModelList.Margin = new System.Windows.Forms.Padding(0);
            this.lbModelList.Name = "lbModelList";
            this.lbModelList.Size = new System.Drawing.Size(190, 400);
            this.lbModelList.TabIndex = 0;
            this.lbModelList.SelectedIndexChanged += new System.EventHandler(this.lbModelList_SelectedIndexChanged);
            this.lbModelList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbModelList_MouseDoubleClick);
            // 
            // panel2
            // 
            this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.panel2.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.panel2.BorderRadius = 5;
            this.panel2.BorderWidth = 0;
            this.panel2.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.panel2.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.panel2.Controls.Add(this.pgrid);
            this.panel2.DebugMode = false;
            this.panel2.EnableClick = true;
            this.panel2.EnableDoubleClick = true;
            this.panel2.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.panel2.ForeColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.panel2.ForeColor1 = System.Drawing.Color.FromArgb(0, 44, 55);
            this.panel2.Image = null;
            this.panel2.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.panel2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.panel2.Location = new System.Drawing.Point(205, 37);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(5);
            this.panel2.Size = new System.Drawing.Size(472, 410);
            this.panel2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.panel2.TabIndex = 2;
            // 
            // pgrid
            // 
            this.pgrid.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.pgrid.CategoryForeColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.pgrid.CategorySplitterColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.CommandsActiveLinkColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.pgrid.CommandsBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.CommandsBorderColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.CommandsDisabledLinkColor = System.Drawing.Color.FromArgb(0, 54, 66);
            this.pgrid.CommandsForeColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.pgrid.CommandsLinkColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.pgrid.DisabledItemForeColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.pgrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgrid.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.pgrid.HelpBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.HelpBorderColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.HelpForeColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.pgrid.HelpVisible = false;
            this.pgrid.LineColor = System.Drawing.Color.FromArgb(0, 54, 66);
            this.pgrid.Location = new System.Drawing.Point(5, 5);
            this.pgrid.Margin = new System.Windows.Forms.Padding(5);
            this.pgrid.Name = "pgrid";
            this.pgrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.pgrid.SelectedItemWithFocusBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.pgrid.SelectedItemWithFocusForeColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.Size = new System.Drawing.Size(462, 400);
            this.pgrid.TabIndex = 3;
            this.pgrid.ToolbarVisible = false;
            this.pgrid.ViewBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.ViewBorderColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.ViewForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.pgrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgrid_PropertyValueChanged);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel2.ColumnCount = 7;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this.tableLayoutPanel2.Controls.Add(this.btAdd, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btDelete, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.btEdit, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.btUp, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.btDown, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.btSave, 6, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(672, 32);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // btAdd
            // 
            this.btAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btAdd.BackColor = System.Drawing.Color.Transparent;
            this.btAdd.BorderColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btAdd.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.btAdd.BorderRadius = 5;
            this.btAdd.BorderWidth = 0;
            this.btAdd.Checked = false;
            this.btAdd.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btAdd.ColorHover = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btAdd.ContentBackColor = System.Drawing.Color.FromArgb(0, 54, 66);
            this.btAdd.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btAdd.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btAdd.DebugMode = false;
            this.btAdd.EnableClick = true;
            this.btAdd.EnableDoubleClick = true;
            this.btAdd.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btAdd.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.btAdd.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btAdd.Image = Properties.Resources.plus_24;
            this.btAdd.ImagePadding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.btAdd.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Center;
            this.btAdd.ImageSize = 24;
            this.btAdd.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btAdd.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btAdd.Location = new System.Drawing.Point(1, 1);
            this.btAdd.Margin = new System.Windows.Forms.Padding(1);
            this.btAdd.Name = "btAdd";
            this.btAdd.ShowTag = false;
            this.btAdd.Size = new System.Drawing.Size(30, 30);
            this.btAdd.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btAdd.TabIndex = 1;
            this.btAdd.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btAdd.TagOffset = 5;
            this.btAdd.TagPadding = 3;
            this.btAdd.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Bottom;
            this.btAdd.TagWidth = 5;
            this.btAdd.Text = "";
            this.btAdd.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // btDelete
            // 
            this.btDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btDelete.BackColor = System.Drawing.Color.Transparent;
            this.btDelete.BorderColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btDelete.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.btDelete.BorderRadius = 5;
            this.btDelete.BorderWidth = 0;
            this.btDelete.Checked = false;
            this.btDelete.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btDelete.ColorHover = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btDelete.ContentBackColor = System.Drawing.Color.FromArgb(0, 54, 66);
            this.btDelete.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btDelete.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btDelete.DebugMode = false;
            this.btDelete.EnableClick = true;
            this.btDelete.EnableDoubleClick = true;
            this.btDelete.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btDelete.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.btDelete.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btDelete.Image = Properties.Resources.minus_24;
            this.btDelete.ImagePadding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.btDelete.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Center;
            this.btDelete.ImageSize = 24;
            this.btDelete.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btDelete.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btDelete.Location = new System.Drawing.Point(33, 1);
            this.btDelete.Margin = new System.Windows.Forms.Padding(1);
            this.btDelete.Name = "btDelete";
            this.btDelete.ShowTag = false;
            this.btDelete.Size = new System.Drawing.Size(30, 30);
            this.btDelete.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btDelete.TabIndex = 1;
            this.btDelete.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btDelete.TagOffset = 5;
            this.btDelete.TagPadding = 3;
            this.btDelete.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Bottom;
            this.btDelete.TagWidth = 5;
            this.btDelete.Text = "";
            this.btDelete.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btEdit
            // 
            this.btEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btEdit.BackColor = System.Drawing.Color.Transparent;
            this.btEdit.BorderColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btEdit.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.btEdit.BorderRadius = 5;
            this.btEdit.BorderWidth = 0;
            this.btEdit.Checked = false;
            this.btEdit.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btEdit.ColorHover = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btEdit.ContentBackColor = System.Drawing.Color.FromArgb(0, 54, 66);
            this.btEdit.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btEdit.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btEdit.DebugMode = false;
            this.btEdit.EnableClick = true;
            this.btEdit.EnableDoubleClick = true;
            this.btEdit.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btEdit.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.btEdit.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btEdit.Image = Properties.Resources.edit_241;
            this.btEdit.ImagePadding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.btEdit.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btEdit.ImageSize = 24;
            this.btEdit.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btEdit.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btEdit.Location = new System.Drawing.Point(129, 1);
            this.btEdit.Margin = new System.Windows.Forms.Padding(1);
            this.btEdit.Name = "btEdit";
            this.btEdit.ShowTag = false;
            this.btEdit.Size = new System.Drawing.Size(94, 30);
            this.btEdit.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btEdit.TabIndex = 1;
            this.btEdit.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btEdit.TagOffset = 5;
            this.btEdit.TagPadding = 3;
            this.btEdit.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Bottom;
            this.btEdit.TagWidth = 5;
            this.btEdit.Text = "편집";
            this.btEdit.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
            // 
            // btUp
            // 
            this.btUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btUp.BackColor = System.Drawing.Color.Transparent;
            this.btUp.BorderColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btUp.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.btUp.BorderRadius = 5;
            this.btUp.BorderWidth = 0;
            this.btUp.Checked = false;
            this.btUp.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btUp.ColorHover = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btUp.ContentBackColor = System.Drawing.Color.FromArgb(0, 54, 66);
            this.btUp.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btUp.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btUp.DebugMode = false;
            this.btUp.EnableClick = true;
            this.btUp.EnableDoubleClick = true;
            this.btUp.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btUp.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.btUp.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btUp.Image = Properties.Resources.up_24;
            this.btUp.ImagePadding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.btUp.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Center;
            this.btUp.ImageSize = 24;
            this.btUp.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btUp.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btUp.Location = new System.Drawing.Point(65, 1);
            this.btUp.Margin = new System.Windows.Forms.Padding(1);
            this.btUp.Name = "btUp";
            this.btUp.ShowTag = false;
            this.btUp.Size = new System.Drawing.Size(30, 30);
            this.btUp.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btUp.TabIndex = 1;
            this.btUp.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btUp.TagOffset = 5;
            this.btUp.TagPadding = 3;
            this.btUp.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Bottom;
            this.btUp.TagWidth = 5;
            this.btUp.Text = "";
            this.btUp.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btUp.Click += new System.EventHandler(this.btUp_Click);
            // 
            // btDown
            // 
            this.btDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btDown.BackColor = System.Drawing.Color.Transparent;
            this.btDown.BorderColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btDown.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.btDown.BorderRadius = 5;
            this.btDown.BorderWidth = 0;
            this.btDown.Checked = false;
            this.btDown.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btDown.ColorHover = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btDown.ContentBackColor = System.Drawing.Color.FromArgb(0, 54, 66);
            this.btDown.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btDown.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btDown.DebugMode = false;
            this.btDown.EnableClick = true;
            this.btDown.EnableDoubleClick = true;
            this.btDown.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btDown.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.btDown.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btDown.Image = Properties.Resources.down_24;
            this.btDown.ImagePadding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.btDown.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Center;
            this.btDown.ImageSize = 24;
            this.btDown.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btDown.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btDown.Location = new System.Drawing.Point(97, 1);
            this.btDown.Margin = new System.Windows.Forms.Padding(1);
            this.btDown.Name = "btDown";
            this.btDown.ShowTag = false;
            this.btDown.Size = new System.Drawing.Size(30, 30);
            this.btDown.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btDown.TabIndex = 1;
            this.btDown.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btDown.TagOffset = 5;
            this.btDown.TagPadding = 3;
            this.btDown.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Bottom;
            this.btDown.TagWidth = 5;
            this.btDown.Text = "";
            this.btDown.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btDown.Click += new System.EventHandler(this.btDown_Click);
            // 
            // btSave
            // 
            this.btSave.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btSave.BackColor = System.Drawing.Color.Transparent;
            this.btSave.BorderColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btSave.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.btSave.BorderRadius = 5;
            this.btSave.BorderWidth = 0;
            this.btSave.Checked = false;
            this.btSave.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btSave.ColorHover = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btSave.ContentBackColor = System.Drawing.Color.FromArgb(0, 54, 66);
            this.btSave.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btSave.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btSave.DebugMode = false;
            this.btSave.EnableClick = true;
            this.btSave.EnableDoubleClick = true;
            this.btSave.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btSave.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.btSave.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btSave.Image = Properties.Resources.save_24;
            this.btSave.ImagePadding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.btSave.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btSave.ImageSize = 24;
            this.btSave.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btSave.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btSave.Location = new System.Drawing.Point(577, 1);
            this.btSave.Margin = new System.Windows.Forms.Padding(1);
            this.btSave.Name = "btSave";
            this.btSave.ShowTag = false;
            this.btSave.Size = new System.Drawing.Size(94, 30);
            this.btSave.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btSave.TabIndex = 1;
            this.btSave.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btSave.TagOffset = 5;
            this.btSave.TagPadding = 3;
            this.btSave.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Bottom;
            this.btSave.TagWidth = 5;
            this.btSave.Text = "저장";
            this.btSave.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btSave.Click += new System.EventHandler(this.btSave_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ModelEditUI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ModelEditUI";
            this.Size = new System.Drawing.Size(682, 452);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
