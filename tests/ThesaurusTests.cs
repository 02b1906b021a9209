/*
 * These tests run Form1 against a Neo4j server program started on a background thread, with
 * graph.txt as its data. In that file a bare line is a term, and a line "from, tab, relation, tab,
 * to" is a link. Each test writes the file before creating the form, then acts as the user would
 * and checks both the grids and the file. Click, Pick and Edit reproduce mouse clicks, the pick
 * button and cell edits. Rows flattens grid rows to strings joined with "|", and GraphFile returns
 * sorted lines, so checks don't depend on the order of writes.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZenleTra.Tests
{
    // The form's Neo4j client is pointed by App.config at the stand-in that these tests start.
    public class ThesaurusTests
    {
        /// <summary>
        /// The path is resolved once against the working directory, so the server and the tests use
        /// the same file.
        /// </summary>
        static readonly string Graph = Path.GetFullPath("graph.txt");
        /// <summary>
        /// The data holds four terms and three links: Кот and Кошка are synonyms, and Кот and
        /// Собака each link to Животное.
        /// </summary>
        static readonly string[] Animals = { "Кот", "Животное", "Кошка", "Собака", "Кот\tСинонимы\tКошка", "Кот\tЯвляется\tЖивотное", "Собака\tЯвляется\tЖивотное" };

        static ThesaurusTests()
        {
            // The thread is a background thread, so the server does not keep the test process
            // running.
            new Thread(() => Neo4jStub.Program.Main(new[] { Graph, "http://localhost:7476/" })) { IsBackground = true }.Start();
            Thread.Sleep(1000);
        }

        static Form1 Open(params string[] graph)
        {
            // The graph is written before the form is created, so the form loads this data.
            File.WriteAllLines(Graph, graph);
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        static string[] Rows(DataGridView table)
        {
            // The placeholder new row is skipped. String.Join turns null cell values into empty
            // text, which gives rows such as "Собака|||||" for six empty-ended cells.
            return table.Rows.Cast<DataGridViewRow>().Where(x => !x.IsNewRow)
                .Select(x => string.Join("|", x.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
        }

        static int Row(DataGridView table, string term)
        {
            // Matching on the term plus "|" keeps "Кот" from matching "Кошка". FindIndex returns
            // -1 when no row starts with the term.
            return Rows(table).ToList().FindIndex(x => x.StartsWith(term + "|"));
        }

        // A click on the term's cell, as the user makes it.
        static void Click(DataGridView table, string term)
        {
            table.CurrentCell = table[0, Row(table, term)];
            // OnCellMouseUp is protected, so it is invoked through reflection. It raises
            // CellMouseUp with a left click at 5,5 on column 0 of the term's row.
            typeof(DataGridView).GetMethod("OnCellMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(table,
                new object[] { new DataGridViewCellMouseEventArgs(0, Row(table, term), 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) });
        }

        static void Pick(Form1 form, string term)
        {
            Click(form.dataGridView1, term);
            // In PickTerm, button2 puts the picked term's rows into dataGridView2.
            form.button2.PerformClick();
        }

        static void Edit(DataGridView table, int column, int row, string value)
        {
            table.CurrentCell = table[column, row];
            // BeginEdit(true) opens the cell editor, and EndEdit then commits the new text, as
            // typing into the cell would.
            table.BeginEdit(true);
            table.EditingControl.Text = value;
            table.EndEdit();
        }

        static string[] GraphFile()
        {
            return File.ReadAllLines(Graph).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void ShowThesaurus()
        {
            Form1 form = Open(Animals);
            // Each link appears once from each end, as term, synonyms, left arrow, relation, right
            // arrow, other term. Кошка has no row of its own because it is shown as Кот's synonym.
            Assert.Equal(new[] {
                "Животное||<---|Является|---|Кот",
                "Животное||<---|Является|---|Собака",
                "Кот|Кошка|---|Является|--->|Животное",
                "Собака||---|Является|--->|Животное" }, Rows(form.dataGridView1));
            Assert.Equal(new object[] { "Синонимы", "Является" }, form.comboBox2.Items.Cast<object>());
            // The count is 4 because it includes Кошка, which has no row of its own.
            Assert.Equal("Понятий в базе: 4", form.toolStripStatusLabel1.Text);
            form.Close();
        }

        [Fact]
        public void PickTerm()
        {
            Form1 form = Open(Animals);
            Pick(form, "Животное");
            // Животное's rows are the first two of the main grid, and they are also what the
            // picked-term grid shows.
            Assert.Equal(Rows(form.dataGridView1).Take(2), Rows(form.dataGridView2));
            form.Close();
        }

        [Fact]
        public void LinkTerms()
        {
            Form1 form = Open(Animals);
            Pick(form, "Собака");
            Click(form.dataGridView1, "Кот");
            form.comboBox2.SelectedItem = "Является";
            // The picked term becomes the start of the link, and the clicked term becomes its end,
            // with the relation chosen in comboBox2.
            form.button3.PerformClick();
            Assert.Contains("Собака\tЯвляется\tКот", GraphFile());
            Assert.Contains("Кот||<---|Является|---|Собака", Rows(form.dataGridView1));
            form.Close();
        }

        [Fact]
        public void MakeSynonymsMovesLinks()
        {
            Form1 form = Open("Собака", "Пёс", "Друг", "Хозяин", "Пёс\tЯвляется\tДруг", "Хозяин\tЛюбит\tПёс");
            Pick(form, "Пёс");
            Click(form.dataGridView1, "Собака");
            form.button4.PerformClick();
            // Пёс stays in the file as a term, but both its outgoing and incoming links now belong
            // to Собака, and a synonym line joins the two.
            Assert.Equal(new[] { "Друг", "Пёс", "Собака", "Собака\tСинонимы\tПёс", "Собака\tЯвляется\tДруг", "Хозяин", "Хозяин\tЛюбит\tСобака" }, GraphFile());
            Assert.Contains("Собака|Пёс|---|Является|--->|Друг", Rows(form.dataGridView1));
            // After the merge, Пёс has no row of its own.
            Assert.Equal(-1, Row(form.dataGridView1, "Пёс"));

            // The picked term is still selected: it does not become its own synonym.
            string[] graph = GraphFile();
            Pick(form, "Собака");
            form.button4.PerformClick();
            Assert.Equal(graph, GraphFile());
            form.Close();
        }

        [Theory]
        [InlineData(DialogResult.Yes)]
        [InlineData(DialogResult.No)]
        public void DeleteTermAsksFirst(DialogResult answer)
        {
            Form1 form = Open(Animals);
            Click(form.dataGridView1, "Собака");
            // Answers the question when it opens.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                // Setting DialogResult on the last open form closes it when it is modal. The timer
                // is stopped first so that it answers only once.
                Application.OpenForms.Cast<Form>().Last().DialogResult = answer;
            };
            timer.Start();
            form.button5.PerformClick();
            if (answer == DialogResult.Yes)
                Assert.Equal(new[] { "Животное", "Кот", "Кот\tСинонимы\tКошка", "Кот\tЯвляется\tЖивотное", "Кошка" }, GraphFile());
            else
                Assert.Equal(Animals.OrderBy(x => x), GraphFile());
            form.Close();
        }

        [Fact]
        public void DeleteLink()
        {
            Form1 form = Open(Animals);
            // Column 3 is the relation cell of Собака's row, and button6 deletes that link.
            form.dataGridView1.CurrentCell = form.dataGridView1[3, Row(form.dataGridView1, "Собака")];
            form.button6.PerformClick();
            Assert.DoesNotContain("Собака\tЯвляется\tЖивотное", GraphFile());
            // After the delete, Собака's row stays with every cell after the term empty.
            Assert.Contains("Собака|||||", Rows(form.dataGridView1));
            form.Close();
        }

        [Fact]
        public void DeleteSynonym()
        {
            Form1 form = Open(Animals);
            // Column 1 is the synonym cell of Кот's row, and button7 removes that synonym.
            form.dataGridView1.CurrentCell = form.dataGridView1[1, Row(form.dataGridView1, "Кот")];
            form.button7.PerformClick();
            Assert.DoesNotContain("Кот\tСинонимы\tКошка", GraphFile());
            // Once it is no longer a synonym, Кошка gets its own empty row.
            Assert.Contains("Кошка|||||", Rows(form.dataGridView1));
            form.Close();
        }

        [Fact]
        public void RenameTermAndLink()
        {
            Form1 form = Open(Animals);
            Pick(form, "Собака");
            // Renaming Животное in column 0 rewrites its links in the file and also refreshes
            // dataGridView2, which shows the picked Собака.
            Edit(form.dataGridView1, 0, Row(form.dataGridView1, "Животное"), "Зверь");
            Assert.Contains("Собака\tЯвляется\tЗверь", GraphFile());
            Assert.Contains("Зверь||<---|Является|---|Собака", Rows(form.dataGridView1));
            Assert.Equal(new[] { "Собака||---|Является|--->|Зверь" }, Rows(form.dataGridView2));

            // Editing column 3 renames the relation of Кот's link, and the new name is added to
            // comboBox2.
            Edit(form.dataGridView1, 3, Row(form.dataGridView1, "Кот"), "Относится к");
            Assert.Contains("Кот\tОтносится к\tЗверь", GraphFile());
            Assert.Contains("Зверь||<---|Относится к|---|Кот", Rows(form.dataGridView1));
            Assert.Contains("Относится к", form.comboBox2.Items.Cast<string>());
            form.Close();
        }

        [Fact]
        public void DirectionEditsAreReverted()
        {
            Form1 form = Open(Animals);
            // Columns 2 and 4 hold the direction arrows. Edits to them are put back, and the file
            // is left unchanged.
            Edit(form.dataGridView1, 2, 0, "--->");
            Edit(form.dataGridView1, 4, 0, "<---");
            Assert.Equal("Животное||<---|Является|---|Кот", Rows(form.dataGridView1)[0]);
            Assert.Equal(Animals.OrderBy(x => x), GraphFile());
            form.Close();
        }

        [Fact]
        public void ServerDownLeavesReasonInStatusBar()
        {
            Form1 form = Open(Animals);
            // Nothing listens on port 7477, so GetMainTable fails to connect. It writes the reason
            // to the status label and leaves the grid empty.
            WorkWithTable.GetMainTable(form.dataGridView1, new Neo4j.Neo4j("http://localhost:7477/", "neo4j", "neo4j"), form.toolStripStatusLabel1);
            Assert.StartsWith("Нет ответа от базы данных", form.toolStripStatusLabel1.Text);
            Assert.Empty(Rows(form.dataGridView1));
            form.Close();
        }
    }
}
