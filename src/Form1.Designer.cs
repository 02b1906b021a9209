using System.Drawing;
using System.Windows.Forms;

namespace ZenleTra
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.radioButton1 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.comboBox1 = new ComboBox();
            this.button1 = new Button();
            this.label1 = new Label();
            this.textBox1 = new TextBox();
            this.listBox1 = new ListBox();
            this.dataGridView1 = new DataGridView();
            this.button2 = new Button();
            this.button3 = new Button();
            this.comboBox2 = new ComboBox();
            this.button4 = new Button();
            this.button5 = new Button();
            this.button6 = new Button();
            this.button7 = new Button();
            this.dataGridView2 = new DataGridView();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            this.radioButton1.Location = new Point(12, 10);
            this.radioButton1.Size = new Size(80, 24);
            this.radioButton1.Text = "Русский";
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.radioButton2.Location = new Point(95, 10);
            this.radioButton2.Size = new Size(95, 24);
            this.radioButton2.Text = "Українська";
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.Location = new Point(195, 11);
            this.comboBox1.Size = new Size(250, 21);
            this.comboBox1.Sorted = true;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            this.button1.Location = new Point(455, 10);
            this.button1.Size = new Size(110, 23);
            this.button1.Text = "Создать СФ";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.label1.Location = new Point(570, 15);
            this.label1.Size = new Size(10, 13);
            this.label1.Visible = false;
            this.textBox1.HideSelection = false;
            this.textBox1.Location = new Point(12, 40);
            this.textBox1.Multiline = true;
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = ScrollBars.Vertical;
            this.textBox1.Size = new Size(553, 680);
            this.listBox1.Location = new Point(571, 40);
            this.listBox1.Size = new Size(100, 680);
            this.dataGridView1.Location = new Point(680, 10);
            this.dataGridView1.Size = new Size(700, 450);
            this.dataGridView1.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dataGridView1_CellBeginEdit);
            this.dataGridView1.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.button2.Location = new Point(680, 468);
            this.button2.Size = new Size(70, 23);
            this.button2.Text = "Выбрать";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.button3.Location = new Point(753, 468);
            this.button3.Size = new Size(70, 23);
            this.button3.Text = "Связать";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            this.comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox2.Location = new Point(826, 469);
            this.comboBox2.Size = new Size(120, 21);
            this.button4.Location = new Point(949, 468);
            this.button4.Size = new Size(75, 23);
            this.button4.Text = "Синоним";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            this.button5.Location = new Point(1027, 468);
            this.button5.Size = new Size(115, 23);
            this.button5.Text = "Удалить понятие";
            this.button5.Click += new System.EventHandler(this.button5_Click);
            this.button6.Location = new Point(1145, 468);
            this.button6.Size = new Size(105, 23);
            this.button6.Text = "Удалить связь";
            this.button6.Click += new System.EventHandler(this.button6_Click);
            this.button7.Location = new Point(1253, 468);
            this.button7.Size = new Size(127, 23);
            this.button7.Text = "Удалить синоним";
            this.button7.Click += new System.EventHandler(this.button7_Click);
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.Location = new Point(680, 499);
            this.dataGridView2.ReadOnly = true;
            this.dataGridView2.Size = new Size(700, 221);
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.ClientSize = new Size(1392, 750);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.comboBox2);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.dataGridView2);
            this.Controls.Add(this.statusStrip1);
            this.Name = "Form1";
            this.Text = "Тезаурус и семантические фрагменты";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal RadioButton radioButton1;
        internal RadioButton radioButton2;
        internal ComboBox comboBox1;
        internal Button button1;
        internal Label label1;
        internal TextBox textBox1;
        internal ListBox listBox1;
        internal DataGridView dataGridView1;
        internal Button button2;
        internal Button button3;
        internal ComboBox comboBox2;
        internal Button button4;
        internal Button button5;
        internal Button button6;
        internal Button button7;
        internal DataGridView dataGridView2;
        internal StatusStrip statusStrip1;
        internal ToolStripStatusLabel toolStripStatusLabel1;
    }
}
