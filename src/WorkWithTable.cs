/*
 * Builds and edits two grids over a Neo4j graph of terms. GetMainTable reads every term and
 * relationship through the Neo4j wrapper and lays each term out as one or more six-column rows of
 * synonyms and directed, named links. A mouse-up handler widens a selection to all rows of one
 * term, and ChooseElement copies that block into the minor grid. The minor grid's first cell is
 * then the second term for LinkTerms and CreateSynonym, and the delete methods check it too. Each
 * editing method writes to the database first and then rebuilds the main grid, usually through
 * WindowPosition, which also reselects the affected term.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Neo4j;
using Neo4j.FindElements;


namespace ZenleTra
{
    public class WorkWithTable
    {
        //заполнение основной таблицы
        public static void GetMainTable(DataGridView table, Neo4j.Neo4j neo4j, ToolStripStatusLabel toolStripStatusLabel)
        {
            table.Rows.Clear();

            table.ColumnCount = 6;
            table.Columns[0].HeaderText = "Понятия";
            table.Columns[1].HeaderText = "Синонимы";
            table.Columns[2].HeaderText = "Направления связей";
            table.Columns[3].HeaderText = "Названия связей";
            table.Columns[4].HeaderText = "Направления связей";
            table.Columns[5].HeaderText = "Связанные понятия";

            table.CellMouseUp += MainTableClick;//under Mono CellClick comes before the click selects the cell

            List<AllTerms> terms = neo4j.FindAllTerms(toolStripStatusLabel);
            List<Relationship> relationship = neo4j.FindAllRelationships();

            // Sorting the names and then reordering the terms by them orders the rows
            // alphabetically, which keeps all rows of one term adjacent. ChooseElement relies on
            // that contiguous block.
            List<string> ListNames = GetNamesTerms(terms);
            ListNames.Sort();
            terms = SortTerms(ListNames, terms);
            foreach (AllTerms i in terms)
            {
                List<string>[] ListTerms = GetNecessaryTermsOut(i, terms, relationship);
                // Padding makes lists 0 and 1 equal in length so one loop can walk both. List 2
                // stays aligned with the real entries of list 1 because padding is only appended.
                // Example: with synonyms S1 and S2 and one link "part" to B, the lists become
                // [S1,S2], [B,""] and ["part"]. That gives the rows (A, S1, ---, part, --->, B)
                // and (A, S2).
                ListTerms = FillEmptyElements(ListTerms);

                List<string>[] ListTermsIn = GetNecessaryTermsIn(i, terms, relationship);
                ListTermsIn = FillEmptyElements(ListTermsIn);

                if (ListTerms[0].Count != 0 || ListTermsIn[0].Count != 0)
                {
                    if (ListTermsIn[0].Count > 0)
                    {
                        // A real incoming synonym always sits at index 0, ahead of any padding. So
                        // a term that another term points to with a "Синонимы" link gets no rows
                        // of its own and shows only in that term's synonym column.
                        if (ListTermsIn[0][0] != "") continue;
                    }
                    for (int j = 0; j < ListTerms[0].Count; j++)
                    {
                        // An empty related-term cell means this index exists only through padding,
                        // so only the synonym column is filled.
                        if (ListTerms[1][j] != "")
                            table.Rows.Add(i.name, ListTerms[0][j], "---", ListTerms[2][j], "--->", ListTerms[1][j]);
                        else
                            table.Rows.Add(i.name, ListTerms[0][j]);
                    }
                    // Incoming rows put the arrow on the left and the source term in the last
                    // column. Column 5 therefore holds the other end of the link in both
                    // directions.
                    for (int j = 0; j < ListTermsIn[0].Count; j++)
                    {
                        if (ListTermsIn[1][j] != "")
                            table.Rows.Add(i.name, ListTermsIn[0][j], "<---", ListTermsIn[2][j], "---", ListTermsIn[1][j]);
                        else
                            table.Rows.Add(i.name, ListTermsIn[0][j]);
                    }
                }
                else
                    table.Rows.Add(i.name);
            }
            table[0, 0].Selected = false;
        }
        //заполнение второстепенной таблицы
        public static void ChooseElement(DataGridView MainTable, DataGridView MinorTable)
        {
            try
            {
                DataGridViewSelectedCellCollection selected = MainTable.SelectedCells;
                MinorTable.Columns.Clear();
                MinorTable.Rows.Clear();
                MinorTable.ColumnCount = 6;
                MinorTable.Columns[0].HeaderText = "Понятия";
                MinorTable.Columns[1].HeaderText = "Синонимы";
                MinorTable.Columns[2].HeaderText = "Направления связей";
                MinorTable.Columns[3].HeaderText = "Названия связей";
                MinorTable.Columns[4].HeaderText = "Направления связей";
                MinorTable.Columns[5].HeaderText = "Связанные понятия";
                // Dividing by six assumes whole six-cell rows are selected, as MainTableClick
                // arranges. Cells land at their own column and at their row's offset from the
                // topmost selected row, so the selected rows must be contiguous.
                MinorTable.RowCount = selected.Count / 6;
                int minRow = MinRowIndex(selected);
                foreach (DataGridViewCell i in selected)
                    MinorTable[i.ColumnIndex, i.RowIndex - minRow].Value = i.Value;
            }
            catch
            {
                // Any failure here, including Min throwing on an empty selection in MinRowIndex,
                // leaves the minor grid as far as it got, with no message.
                ;
            }
        }
        //Создание новой связи между элементами

        public static void LinkTerms(DataGridView MainTable, DataGridView MinorTable, Neo4j.Neo4j neo4j,
            ComboBox comboBox, ToolStripStatusLabel toolStripStatusLabel)
        {
            if (MinorTable.RowCount != 0 && MainTable.RowCount != 0)
            {
                DataGridViewSelectedCellCollection selected = MainTable.SelectedCells;
                // The link runs from the minor grid's term to the first selected main-grid cell
                // and takes the type chosen in the combo box. Linking a term to itself is skipped,
                // but the grid is still rebuilt and reselected.
                if ((string)selected[0].Value != (string)MinorTable[0, 0].Value)
                {
                    neo4j.CreateLink((string)MinorTable[0, 0].Value, (string)selected[0].Value, (string)comboBox.SelectedItem, toolStripStatusLabel);
                }
                WindowPosition((string)selected[0].Value, MainTable, neo4j, toolStripStatusLabel);
            }
        }

        public static void DeleteTerms(DataGridView MainTable, DataGridView MinorTable, Neo4j.Neo4j neo4j, ToolStripStatusLabel toolStripStatusLabel)
        {
            DataGridViewSelectedCellCollection selected = MainTable.SelectedCells;
            // The default button is No, so confirming needs an explicit Yes.
            if (MessageBox.Show("Удалить " + "\"" + selected[0].Value + "\"", "Удаление",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                neo4j.DeleteAllLinksWithOneNode((string)selected[0].Value, toolStripStatusLabel);
                neo4j.DeleteNode((string)selected[0].Value, toolStripStatusLabel);
                // The minor grid is cleared only if it was showing the deleted term.
                if (MinorTable.Rows.Count != 0 || MinorTable.Columns.Count != 0)
                {
                    if ((string)selected[0].Value == (string)MinorTable[0, 0].Value)
                    {
                        ClearMinorTable(MinorTable);
                    }
                }
                GetMainTable(MainTable, neo4j, toolStripStatusLabel);
            }
        }

        public static void DeleteLink(DataGridView MainTable, DataGridView MinorTable, Neo4j.Neo4j neo4j, ToolStripStatusLabel toolStripStatusLabel)
        {
            var currentRow = MainTable.CurrentCell.RowIndex;
            var row = MainTable.Rows[currentRow];
            // Both directions are deleted because a row does not say which way its link runs:
            // outgoing and incoming rows both hold the other term in column 5.
            neo4j.DeleteLink((string)row.Cells[0].Value, (string)row.Cells[5].Value, toolStripStatusLabel);
            neo4j.DeleteLink((string)row.Cells[5].Value, (string)row.Cells[0].Value, toolStripStatusLabel);
            GetMainTable(MainTable, neo4j, toolStripStatusLabel);
            if (MinorTable.Rows.Count != 0 || MinorTable.Columns.Count != 0)
            {
                // The minor grid is cleared if it showed either end of the removed link.
                if ((string)MinorTable[0, 0].Value == (string)row.Cells[0].Value || (string)MinorTable[0, 0].Value == (string)row.Cells[5].Value)
                {
                    ClearMinorTable(MinorTable);
                }
            }
            WindowPosition((string)row.Cells[0].Value, MainTable, neo4j, toolStripStatusLabel);
        }

        public static void DeleteSynonym(DataGridView MainTable, DataGridView MinorTable, Neo4j.Neo4j neo4j, ToolStripStatusLabel toolStripStatusLabel)
        {
            var currentRow = MainTable.CurrentCell.RowIndex;
            var row = MainTable.Rows[currentRow];
            // Same two-way deletion as DeleteLink, but the other end is the synonym in column 1.
            neo4j.DeleteLink((string)row.Cells[0].Value, (string)row.Cells[1].Value, toolStripStatusLabel);
            neo4j.DeleteLink((string)row.Cells[1].Value, (string)row.Cells[0].Value, toolStripStatusLabel);
            GetMainTable(MainTable, neo4j, toolStripStatusLabel);
            if (MinorTable.Rows.Count != 0 || MinorTable.Columns.Count != 0)
            {
                if ((string)MinorTable[0, 0].Value == (string)row.Cells[0].Value || (string)MinorTable[0, 0].Value == (string)row.Cells[1].Value)
                {
                    ClearMinorTable(MinorTable);
                }
            }
            WindowPosition((string)row.Cells[0].Value, MainTable, neo4j, toolStripStatusLabel);
        }

        public static void CreateSynonym(DataGridView MainTable, DataGridView MinorTable, Neo4j.Neo4j neo4j, ToolStripStatusLabel toolStripStatusLabel)
        {
            DataGridViewSelectedCellCollection MainSelected = MainTable.SelectedCells;
            string synonim1 = (string)MainSelected[0].Value;
            string synonim2 = (string)MinorTable[0, 0].Value;
            if (synonim1 == synonim2)//the picked term itself is selected
                return;

            // The term shown in the minor grid (synonim2) is merged into the one selected in the
            // main grid (synonim1). Its outgoing synonyms become synonyms of synonim1, its
            // outgoing links are recreated from synonim1 with the same types, and its incoming
            // non-synonym links are redirected to synonim1.
            List<AllTerms> terms = neo4j.FindAllTerms(toolStripStatusLabel);
            List<Relationship> relations = neo4j.FindAllRelationships();

            List<string>[] ListTerms = GetNecessaryTermsOut(terms.Find(x => x.name == synonim2), terms, relations);

            // These lists are not padded, so each loop walks only real entries; lists 1 and 2 have
            // equal length.
            for (int i = 0; i < ListTerms[0].Count; i++)
                neo4j.CreateLink(synonim1, ListTerms[0][i], "Синонимы", toolStripStatusLabel);
            for (int i = 0; i < ListTerms[1].Count; i++)
                neo4j.CreateLink(synonim1, ListTerms[1][i], ListTerms[2][i], toolStripStatusLabel);

            // Incoming synonym links of synonim2 (list 0) are not recreated, so they vanish with
            // the deletion below.
            List<string>[] ListTermsIn = GetNecessaryTermsIn(terms.Find(x => x.name == synonim2), terms, relations);

            for (int i = 0; i < ListTermsIn[1].Count; i++)
                neo4j.CreateLink(ListTermsIn[1][i], synonim1, ListTermsIn[2][i], toolStripStatusLabel);

            // After the copies, synonim2 loses all its links and is tied to synonim1 by one
            // "Синонимы" link. That incoming synonym makes GetMainTable list synonim2 only in
            // synonim1's synonym column.
            neo4j.DeleteAllLinksWithOneNode(synonim2, toolStripStatusLabel);
            neo4j.CreateLink(synonim1, synonim2, "Синонимы", toolStripStatusLabel);
            WindowPosition(synonim1, MainTable, neo4j, toolStripStatusLabel);
            ClearMinorTable(MinorTable);
        }

        public static void RenameTerm(DataGridView MainTable, int Column, int Row, string oldElement, Neo4j.Neo4j neo4j, ToolStripStatusLabel toolStripStatusLabel)
        {

            // Columns 0, 1 and 5 hold term names. An edit there renames the node and replaces
            // every cell that held the old name in place, without rebuilding the grid.
            if (Column != 2 && Column != 3 && Column != 4)
            {
                string newElement = (string)MainTable[Column, Row].Value;
                if (newElement != oldElement)
                {
                    neo4j.RenameNode(oldElement, newElement, toolStripStatusLabel);
                    for (int i = 0; i < MainTable.RowCount; i++)
                        for (int j = 0; j < MainTable.ColumnCount; j++)
                            if ((string)MainTable[j, i].Value == oldElement)
                            {
                                MainTable[j, i].Value = newElement;
                            }
                }
            }
            // Column 3 holds a link name; the link between the row's column-0 and column-5 terms
            // is renamed in the database.
            if (Column == 3)
            {
                string newElement = (string)MainTable[Column, Row].Value;
                if (newElement != oldElement)
                {
                    try
                    {
                        neo4j.RenameLink((string)MainTable[0, Row].Value, (string)MainTable[5, Row].Value, (string)MainTable[Column, Row].Value);
                        // The same link also appears as a row of the other term with the two names
                        // swapped, and the first such row gets the new name too. Example: renaming
                        // "part" on (A, "", ---, part, --->, B) also updates (B, "", <---, part,
                        // ---, A).
                        for (int i = 0; i < MainTable.RowCount; i++)
                            if ((string)MainTable[0, i].Value == (string)MainTable[5, Row].Value && (string)MainTable[5, i].Value == (string)MainTable[0, Row].Value)
                            {
                                MainTable[3, i].Value = newElement;
                                break;
                            }
                        // A new name joins the known relationship types, and the list is re-sorted
                        // after each addition.
                        if (!neo4j.TypesRelationships.Contains(newElement))
                        {
                            neo4j.TypesRelationships.Add(newElement);
                            neo4j.TypesRelationships.Sort();
                        }
                    }
                    catch(Exception ex)
                    {
                        // On failure the error text is shown and the cell goes back to the old
                        // link name.
                        MessageBox.Show(ex.ToString());
                        MainTable[Column, Row].Value = oldElement;
                    }
                }
            }

            // Arrow columns carry no data of their own, so any edit there is undone.
            if (Column == 2 || Column == 4)
            {
                MainTable[Column, Row].Value = oldElement;
            }
        }

        public static void UpdateMinorTable(DataGridView MainTable, DataGridView MinorTable)
        {
            if (MinorTable.RowCount != 0)
            {
                // The term is read before clearing, because clearing removes the cell it comes
                // from.
                string minorTerm = (string)MinorTable[0, 0].Value;
                ClearMinorTable(MinorTable);
                MinorTable.ColumnCount = 6;
                MinorTable.Columns[0].HeaderText = "Понятия";
                MinorTable.Columns[1].HeaderText = "Синонимы";
                MinorTable.Columns[2].HeaderText = "Направления связей";
                MinorTable.Columns[3].HeaderText = "Названия связей";
                MinorTable.Columns[4].HeaderText = "Направления связей";
                MinorTable.Columns[5].HeaderText = "Связанные понятия";

                List<int> numberRows = new List<int>();
                // Every main-grid row of that term is copied in order, one minor row per match, so
                // the minor grid follows the freshly rebuilt main grid.
                for (int i = 0; i < MainTable.RowCount; i++)
                {
                    if ((string)MainTable[0, i].Value == minorTerm)
                    {
                        numberRows.Add(i);
                        MinorTable.RowCount++;
                    }
                }
                int j = 0;
                foreach(int i in numberRows)
                {
                    MinorTable[0, j].Value = MainTable[0, i].Value;
                    MinorTable[1, j].Value = MainTable[1, i].Value;
                    MinorTable[2, j].Value = MainTable[2, i].Value;
                    MinorTable[3, j].Value = MainTable[3, i].Value;
                    MinorTable[4, j].Value = MainTable[4, i].Value;
                    MinorTable[5, j].Value = MainTable[5, i].Value;
                    j++;
                }
            }
        }

        /// <summary>
        /// Removing columns as well as rows gives the state the other methods test for when
        /// deciding whether the minor grid is in use.
        /// </summary>
        private static void ClearMinorTable(DataGridView MinorTable)
        {
            MinorTable.Rows.Clear();
            MinorTable.Columns.Clear();
        }
        
        /// <summary>
        /// Returns the top row of a selection, the offset that moves copied cells up to row 0.
        /// Enumerable.Min throws on an empty selection.
        /// </summary>
        private static int MinRowIndex(DataGridViewSelectedCellCollection Elements)
        {
            List<int> rowIndexes = new List<int>();
            foreach (DataGridViewCell i in Elements)
            {
                rowIndexes.Add(i.RowIndex);
            }
            return rowIndexes.Min();
        }

        /// <summary>
        /// Takes the row of the first selected cell and selects every row whose column-0 formatted
        /// value compares equal to it, so one click selects a whole term block.
        /// </summary>
        private static void MainTableClick(object sender, EventArgs e)
        {
            DataGridView table = (DataGridView)sender;
            var selected = table.SelectedCells;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (table[0, selected[0].RowIndex].FormattedValue == table[0, i].FormattedValue)
                    table.Rows[i].Selected = true;
            }
        }

        /// <summary>
        /// Each relationship is matched to terms by id, so one relationship adds a name for every
        /// term sharing its start id. Lists 1 and 2 get one entry each per match, which keeps them
        /// parallel.
        /// </summary>
        private static List<string>[] GetNecessaryTermsIn(AllTerms term, List<AllTerms> terms, List<Relationship> relation) //Здесь необходимые понятия, в которые входит данное
        {
            List<string>[] output = new List<string>[3];
            // 0 - список синонимов
            // 1 - остальные понятия
            // 2 - имена связей
            output[0] = new List<string>();
            output[1] = new List<string>();
            output[2] = new List<string>();
            // Relationships are split by type: "Синонимы" links fill list 0, and all other links
            // fill lists 1 and 2.
            List<Relationship> relations = relation.FindAll(x => x.endElement == term.id && x.type == "Синонимы");
            foreach (Relationship i in relations)
            {
                List<AllTerms> names = terms.FindAll(x => i.startElement == x.id);
                foreach (AllTerms j in names)
                {
                    output[0].Add(j.name);
                }
            }
            relations = relation.FindAll(x => x.endElement == term.id && x.type != "Синонимы");
            foreach (Relationship i in relations)
            {
                List<AllTerms> names = terms.FindAll(x => i.startElement == x.id);
                foreach (AllTerms j in names)
                {
                    output[1].Add(j.name);
                    output[2].Add(i.type);
                }
            }
            return output;
        }

        /// <summary>
        /// Mirror of GetNecessaryTermsIn that follows relationships starting at the term and
        /// records their end terms.
        /// </summary>
        private static List<string>[] GetNecessaryTermsOut(AllTerms term, List<AllTerms> terms, List<Relationship> relation) // Здесь необходимые понятия, в которые выходит данное
        {
            List<string>[] output = new List<string>[3];
            // 0 - список синонимов
            // 1 - остальные понятия
            // 2 - имена связей
            output[0] = new List<string>();
            output[1] = new List<string>();
            output[2] = new List<string>();
            List<Relationship> relations = relation.FindAll(x => x.startElement == term.id && x.type == "Синонимы");
            foreach (Relationship i in relations)
            {
                List<AllTerms> names = terms.FindAll(x => i.endElement == x.id);
                foreach (AllTerms j in names)
                {
                    output[0].Add(j.name);
                }
            }
            relations = relation.FindAll(x => x.startElement == term.id && x.type != "Синонимы");
            foreach (Relationship i in relations)
            {
                List<AllTerms> names = terms.FindAll(x => i.endElement == x.id);
                foreach (AllTerms j in names)
                {
                    output[1].Add(j.name);
                    output[2].Add(i.type);
                }
            }
            return output;
        }

        /// <summary>
        /// Appends empty strings to the shorter of lists 0 and 1 until both are the same length,
        /// leaving list 2 untouched. The same array is changed in place and returned. Example: [S1,
        /// S2, S3] and [B] become [S1, S2, S3] and [B, "", ""].
        /// </summary>
        private static List<string>[] FillEmptyElements(List<string>[] Elements)
        {
            while (Elements[0].Count != Elements[1].Count)
            {
                if (Elements[0].Count > Elements[1].Count)
                    Elements[1].Add("");
                else Elements[0].Add("");
            }
            return Elements;
        }

        private static List<string> GetNamesTerms(List<AllTerms> terms)
        {
            List<string> Names = new List<string>();
            foreach (AllTerms i in terms)
            {
                Names.Add(i.name);
            }
            return Names;
        }

        /// <summary>
        /// For each name in order, every term with that name is appended, so the output follows the
        /// sorted names.
        /// </summary>
        private static List<AllTerms> SortTerms(List<string> ListNames, List<AllTerms> terms)
        {
            List<AllTerms> SortList = new List<AllTerms>();
            foreach(string i in ListNames)
            {
                foreach(AllTerms j in terms)
                {
                    if (j.name == i)
                        SortList.Add(j);
                }
            }
            return SortList;
        }

        /// <summary>
        /// Rebuilds the main grid, then makes the current cell the last row where the term appears
        /// in column 0. It then moves to the last row where the term appears in column 1, if any,
        /// so a term shown only as a synonym is still found.
        /// </summary>
        private static void WindowPosition(string term, DataGridView MainTable, Neo4j.Neo4j neo4j, ToolStripStatusLabel toolStripStatusLabel)
        {
            GetMainTable(MainTable, neo4j, toolStripStatusLabel);
            for (int i = 0; i < MainTable.Rows.Count; i++)
            {
                if ((string)MainTable[0, i].Value == term)
                {
                    MainTable[0, i].Selected = true;
                    MainTable.CurrentCell = MainTable[0, i];
                }
            }
            for (int i = 0; i < MainTable.Rows.Count; i++)
            {
                if ((string)MainTable[1, i].Value == term)
                {
                    MainTable[1, i].Selected = true;
                    MainTable.CurrentCell = MainTable[1, i];
                }
            }
            // Calling the mouse-up handler directly widens the selection to all rows of the term
            // under the first selected cell; the event arguments are not read.
            MainTableClick(MainTable, new DataGridViewCellEventArgs(0, 0));
        }
    }
}
