/*
 * Client of a Neo4j server through its HTTP API: every request is one transaction sent to
 * db/neo4j/tx/commit with basic authentication. Values go into the statements as parameters; a
 * link name is a relationship type, which goes into the statement in backticks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Neo4j.FindElements;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Neo4j
{
    public class Neo4j
    {
        private readonly string address;
        private readonly string authorization;

        /// <summary>
        /// sorted names of the links in the database, read with the links
        /// </summary>
        public List<string> TypesRelationships = new List<string>();

        /// <param name="address">address of the server, as http://localhost:7474/</param>
        public Neo4j(string address, string user, string password)
        {
            this.address = address;
            authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
        }

        public List<AllTerms> FindAllTerms(ToolStripStatusLabel toolStripStatusLabel)
        {
            List<AllTerms> terms = new List<AllTerms>();
            try
            {
                foreach (JToken i in Run("MATCH (n) RETURN id(n), n.name", new { }))
                    terms.Add(new AllTerms { id = (long)i["row"][0], name = (string)i["row"][1] });
                toolStripStatusLabel.Text = "Понятий в базе: " + terms.Count;
            }
            catch (Exception ex)
            {
                toolStripStatusLabel.Text = "Нет ответа от базы данных: " + ex.Message;
            }
            return terms;
        }

        public List<Relationship> FindAllRelationships()
        {
            List<Relationship> relationships = new List<Relationship>();
            try
            {
                foreach (JToken i in Run("MATCH (a)-[r]->(b) RETURN id(a), id(b), type(r)", new { }))
                    relationships.Add(new Relationship { startElement = (long)i["row"][0], endElement = (long)i["row"][1], type = (string)i["row"][2] });
            }
            catch (Exception)
            {
                // FindAllTerms has already told the status bar why the database does not answer.
            }
            TypesRelationships = relationships.Select(x => x.type).Distinct().ToList();
            TypesRelationships.Sort();
            return relationships;
        }

        public void CreateLink(string startTerm, string endTerm, string type, ToolStripStatusLabel toolStripStatusLabel)
        {
            Change("MATCH (a {name: $a}), (b {name: $b}) CREATE (a)-[:" + Quote(type) + "]->(b)", new { a = startTerm, b = endTerm },
                toolStripStatusLabel, "Связь \"" + type + "\" создана");
        }

        public void DeleteAllLinksWithOneNode(string term, ToolStripStatusLabel toolStripStatusLabel)
        {
            Change("MATCH (a {name: $a})-[r]-() DELETE r", new { a = term }, toolStripStatusLabel, "Связи \"" + term + "\" удалены");
        }

        public void DeleteNode(string term, ToolStripStatusLabel toolStripStatusLabel)
        {
            Change("MATCH (a {name: $a}) DELETE a", new { a = term }, toolStripStatusLabel, "Понятие \"" + term + "\" удалено");
        }

        public void DeleteLink(string startTerm, string endTerm, ToolStripStatusLabel toolStripStatusLabel)
        {
            Change("MATCH (a {name: $a})-[r]->(b {name: $b}) DELETE r", new { a = startTerm, b = endTerm }, toolStripStatusLabel, "Связь удалена");
        }

        public void RenameNode(string oldName, string newName, ToolStripStatusLabel toolStripStatusLabel)
        {
            Change("MATCH (a {name: $a}) SET a.name = $b", new { a = oldName, b = newName }, toolStripStatusLabel, "Понятие переименовано");
        }

        /// <summary>
        /// gives a new name to the link between two terms, whichever way it goes; throws when it fails
        /// </summary>
        public void RenameLink(string term1, string term2, string newType)
        {
            // A relationship type can't be changed: the link is made anew and the old one deleted.
            string statement = "MATCH (a {name: $a})-[r]->(b {name: $b}) CREATE (a)-[:" + Quote(newType) + "]->(b) DELETE r RETURN id(a)";
            if (Run(statement, new { a = term1, b = term2 }).Count + Run(statement, new { a = term2, b = term1 }).Count == 0)
                throw new Exception("Связь между \"" + term1 + "\" и \"" + term2 + "\" не найдена");
        }

        private static string Quote(string type)
        {
            return "`" + (type ?? "").Replace("`", "``") + "`";
        }

        private void Change(string statement, object parameters, ToolStripStatusLabel toolStripStatusLabel, string done)
        {
            try
            {
                Run(statement, parameters);
                toolStripStatusLabel.Text = done;
            }
            catch (Exception ex)
            {
                toolStripStatusLabel.Text = "Ошибка базы данных: " + ex.Message;
            }
        }

        /// <returns>rows of the answer</returns>
        private JArray Run(string statement, object parameters)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.Headers[HttpRequestHeader.Accept] = "application/json";
                client.Headers[HttpRequestHeader.Authorization] = authorization;
                string request = JsonConvert.SerializeObject(new { statements = new[] { new { statement, parameters } } });
                JObject answer = JObject.Parse(client.UploadString(address + "db/neo4j/tx/commit", request));
                foreach (JToken error in answer["errors"])
                    throw new Exception(error["code"] + ": " + error["message"]);
                return (JArray)answer["results"][0]["data"];
            }
        }
    }
}
