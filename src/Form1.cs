/*
 * Ties the window's controls to the helper classes. Choosing a language lists the .txt files in
 * that language's "Text documents" folder. Choosing a document creates its fragment table if
 * missing, loads the text with its fragment blocks into the text box and lists the fragments. The
 * thesaurus grid and buttons change terms and links in the graph database, and after each such
 * change the list of link names is read again. Intron holds the display positions of the fragment
 * blocks and is replaced whenever a document is opened or a fragment is added.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

namespace ZenleTra
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The server address and credentials are read from the appSettings section of the
        /// application config.
        /// </summary>
        private readonly Neo4j.Neo4j neo4j = new Neo4j.Neo4j(ConfigurationManager.AppSettings["Neo4jAddress"],
            ConfigurationManager.AppSettings["Neo4jUser"], ConfigurationManager.AppSettings["Neo4jPassword"]);
        private int[,] Intron = new int[0, 2];//positions of SF blocks on display
        private string oldElement;//value of the cell before its editing

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Checking the first button raises radioButton_CheckedChanged, which sets label1 and
            // fills the document list before the thesaurus grid is loaded.
            radioButton1.Checked = true;
            WorkWithTable.GetMainTable(dataGridView1, neo4j, toolStripStatusLabel1);
            GetLinkNames();
        }

        private string DocumentsPath()
        {
            string DocumentsPath = "";
            // label1 is hidden and only holds the chosen language: "1" for Russian, anything else
            // for Ukrainian.
            if (label1.Text == "1")
                SergeyLibrary.Sergey.Serg(ref DocumentsPath);
            else
                SergeyLibrary.Sergey.Ukr(ref DocumentsPath);
            return DocumentsPath;
        }

        //выбор языка: список его документов
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Both buttons share this handler, and a switch raises it for the button being
            // unchecked as well, so only the checked one reloads the list.
            if (!((RadioButton)sender).Checked)
                return;
            label1.Text = radioButton1.Checked ? "1" : "0";
            comboBox1.Items.Clear();
            textBox1.Clear();
            listBox1.Items.Clear();
            foreach (string file in Directory.GetFiles(DocumentsPath() + "/Text documents", "*.txt"))
                comboBox1.Items.Add(Path.GetFileNameWithoutExtension(file));
        }

        //открытие документа
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            string folder = DocumentsPath();
            string table = folder + "/The table of semantic fragments/" + comboBox1.Text + ".txt";
            // An empty table is written so that a document without fragments still has a table
            // file to read and extend.
            if (!File.Exists(table))
                File.WriteAllText(table, "");
            Intron = GiveMeBlockStructureWithRemainElements.StartWorking(folder + "/Text documents/" + comboBox1.Text + ".txt", table, textBox1);
            VladLibrary.Vlad.FillListOfSF(listBox1, table);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Intron = Interface.AddSF(Intron, comboBox1, label1, listBox1, textBox1);
        }

        //названия связей из базы данных
        private void GetLinkNames()
        {
            // The chosen link name is kept so the selection survives the refill.
            object chosen = comboBox2.SelectedItem;
            comboBox2.Items.Clear();
            comboBox2.Items.AddRange(neo4j.TypesRelationships.ToArray());
            comboBox2.SelectedItem = chosen;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            WorkWithTable.ChooseElement(dataGridView1, dataGridView2);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            WorkWithTable.LinkTerms(dataGridView1, dataGridView2, neo4j, comboBox2, toolStripStatusLabel1);
            GetLinkNames();
        }

        private void button4_Click(object sender, EventArgs e)
        {
            WorkWithTable.CreateSynonym(dataGridView1, dataGridView2, neo4j, toolStripStatusLabel1);
            GetLinkNames();
        }

        private void button5_Click(object sender, EventArgs e)
        {
            WorkWithTable.DeleteTerms(dataGridView1, dataGridView2, neo4j, toolStripStatusLabel1);
            GetLinkNames();
        }

        private void button6_Click(object sender, EventArgs e)
        {
            WorkWithTable.DeleteLink(dataGridView1, dataGridView2, neo4j, toolStripStatusLabel1);
            GetLinkNames();
        }

        private void button7_Click(object sender, EventArgs e)
        {
            WorkWithTable.DeleteSynonym(dataGridView1, dataGridView2, neo4j, toolStripStatusLabel1);
            GetLinkNames();
        }

        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The old name is kept because RenameTerm needs it to find the term after the cell
            // already holds the new one.
            oldElement = (string)dataGridView1[e.ColumnIndex, e.RowIndex].Value;
        }

        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The term is renamed first so that the minor table and the link names are rebuilt
            // from the changed grid.
            WorkWithTable.RenameTerm(dataGridView1, e.ColumnIndex, e.RowIndex, oldElement, neo4j, toolStripStatusLabel1);
            WorkWithTable.UpdateMinorTable(dataGridView1, dataGridView2);
            GetLinkNames();
        }
    }
}
