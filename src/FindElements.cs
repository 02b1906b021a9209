/*
 * What the thesaurus reads from the graph database: the terms and the links between them.
 */
namespace Neo4j.FindElements
{
    /// <summary>
    /// term of the thesaurus, a node of the graph
    /// </summary>
    public class AllTerms
    {
        public long id;
        public string name;
    }

    /// <summary>
    /// link between two terms: ids of its start and end node and its name
    /// </summary>
    public class Relationship
    {
        public long startElement;
        public long endElement;
        public string type;
    }
}
