/*
 * Builds DataGridView columns with a common setup, and shows message boxes under one shared
 * caption. Each column's Name is set to its DataPropertyName, so a column can be looked up in
 * Columns by the bound property name. BzMsg.Title is a static field, so changing it changes the
 * caption of every later box. BzAjax.RequestApi reports API errors through ShowErr.
 */
using System;
using System.ComponentModel;

using System.Windows.Forms;


namespace DalriZa
{
    public static class BzDgv
     {
        /// <summary>
        /// Sort chooses Automatic, so clicking the header sorts by this column, or NotSortable. An
        /// empty FormatString leaves cells at the grid's default formatting, while a value such as
        /// N2 shows 3.14159 as 3.14.
        /// </summary>
        public static DataGridViewTextBoxColumn NewTextColumn(
            string HeaderText, string DataPropertyName, int Width, bool ColReadOnly = true, string FormatString =
                "", bool Visible = true, bool Sort = true,bool IsFrozen= false)
        {
            var dgvcol = new DataGridViewTextBoxColumn
            {
                HeaderText = HeaderText,
                DataPropertyName = DataPropertyName,
                Name = DataPropertyName,
                Width = Math.Max(Width, 5), // Mono refuses a width under MinimumWidth (5); .NET raises it to 5
                ReadOnly = ColReadOnly,
                Frozen= IsFrozen ,
            };
           
            if (Sort)
            {
                dgvcol.SortMode = DataGridViewColumnSortMode.Automatic;
            }
            else
            {
                dgvcol.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            dgvcol.Visible = Visible;

            if (FormatString != "")
            {
                dgvcol.DefaultCellStyle.Format = FormatString;
      

            }

            return dgvcol;
        }

        /// <summary>
        /// UseColumnTextForButtonValue makes every button show FormatString as its caption instead
        /// of the bound cell value.
        /// </summary>
        public static DataGridViewButtonColumn NewButtonColumn(string HeaderText, string DataPropertyName, int Width, string FormatString = "")
        {
            return new DataGridViewButtonColumn
            {
                HeaderText = HeaderText,
                Text = FormatString,
                ToolTipText = "",
                UseColumnTextForButtonValue = true,
                DataPropertyName = DataPropertyName,
                Name = DataPropertyName,
                Width = Width
            };
        }

        /// <summary>
        /// Check boxes and header text are both centered; the header alignment is set through the
        /// column's HeaderCell style.
        /// </summary>
        public static DataGridViewCheckBoxColumn NewChekColumn(string HeaderText, string DataPropertyName, int Width, bool ColReadOnly = true)
        {


            return new DataGridViewCheckBoxColumn
            {
                DataPropertyName = DataPropertyName,
                Name = DataPropertyName,
                HeaderText = HeaderText,
                Width = Width,
                ReadOnly = ColReadOnly,
                DefaultCellStyle =
                {
                  Alignment=DataGridViewContentAlignment.MiddleCenter
                },
                HeaderCell =
                {
                    Style =
                    {
                       Alignment = DataGridViewContentAlignment.MiddleCenter
                    }
                }
        };
                

        }

        /// <summary>
        /// Zoom scales each image to fit its cell while keeping the image's aspect ratio.
        /// </summary>
        public static DataGridViewImageColumn NewImgColumn(string HeaderText, string DataPropertyName, int Width, bool ColReadOnly = true)
        {


            return new DataGridViewImageColumn
            {
                DataPropertyName = DataPropertyName,
                Name = DataPropertyName,
                HeaderText = HeaderText,
                Width = Width,
                ReadOnly = ColReadOnly,
                ImageLayout=DataGridViewImageCellLayout.Zoom,
                DefaultCellStyle =
                {
                    Alignment=DataGridViewContentAlignment.MiddleCenter
                },
                HeaderCell =
                {
                    Style =
                    {
                       Alignment = DataGridViewContentAlignment.MiddleCenter
                    }
                }
            };

        }

        /// <summary>
        /// Changes only the header cells of columns already in the grid, so call it after all
        /// columns have been added.
        /// </summary>
        public static void SetDgvHeadCenter(DataGridView Dgv)
        {
            for (var i = 0; i < Dgv.Columns.Count; i++)
            {
                Dgv.Columns[i].HeaderCell.Style.Alignment=DataGridViewContentAlignment.MiddleCenter;
            }
        }


    }

    public static class BzMsg
    {
        public  static string Title = "和烽医药";
        public static void ShowMsg(string msg)
        {
            MessageBox.Show(msg, Title);
        }
        /// <summary>
        /// Returns true only when OK is pressed; Cancel and closing the dialog both give false.
        /// </summary>
        public static bool ShowAsk(string msg)
        {
            if (MessageBox.Show(msg, Title, MessageBoxButtons.OKCancel) == DialogResult.OK) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows the same plain box as ShowMsg, with no error icon.
        /// </summary>
        public static void ShowErr(string msg)
        {
            MessageBox.Show(msg, Title);
        }

    }
}
