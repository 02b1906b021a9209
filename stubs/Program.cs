/*
 * STAND-IN for a Neo4j server, not a database: it answers Neo4j's HTTP transaction endpoint
 * (POST .../tx/commit) on a loopback address so that the thesaurus can run where no Neo4j server
 * can be had. The graph lives in a plain text file, read at each request and written back after a
 * change: one line a term (its name), one line a link (start, link name, end, tab-separated).
 * It interprets only the Cypher that the program sends: MATCH of patterns (a {name: $p}) and
 * (a)-[r:`type`]->(b) or -[r]-, CREATE of a relationship, DELETE, SET a.name = $p and
 * RETURN [DISTINCT] of id(x), type(r) and a.name. Authentication is not checked.
 * Usage: mono Neo4jStub.exe graph.txt [http://localhost:7474/]
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Neo4jStub
{
    public class Link
    {
        public int Start, End;
        public string Type;
    }

    public class Graph
    {
        private const string Node = @"\((\w*)\s*(?:\{name:\s*\$(\w+)\})?\)";
        private static readonly Regex Clause = new Regex(@"(MATCH|CREATE|DELETE|SET|RETURN)\s+((?:`(?:[^`]|``)*`|[^`])*?)\s*(?=\b(?:MATCH|CREATE|DELETE|SET|RETURN)\b|$)", RegexOptions.IgnoreCase);
        private static readonly Regex Pattern = new Regex(@"^" + Node + @"(?:-\[(\w*)(?::`((?:[^`]|``)*)`)?\]-(>?)" + Node + ")?$");
        private static readonly Regex Split = new Regex(@",\s*(?=(?:[^`]*`[^`]*`)*[^`]*$)");
        // Node ids are line numbers among the terms; a deleted node stays as null until the write.
        public List<string> Nodes = new List<string>();
        public List<Link> Links = new List<Link>();

        public Graph(string file)
        {
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                string[] words = line.Split('\t');
                if (words.Length == 3)
                    Links.Add(new Link { Start = Find(words[0]), Type = words[1], End = Find(words[2]) });
                else if (line != "")
                    Find(line);
            }
        }

        private int Find(string name)
        {
            // Terms with the same name become one node in this stub, unlike Neo4j, where any
            // number of nodes may share a name property.
            if (!Nodes.Contains(name))
                Nodes.Add(name);
            return Nodes.IndexOf(name);
        }

        public void Write(string file)
        {
            // Deleted nodes are dropped from the file and the rest renumbered at the next read, so
            // here id(n) can change after another node is deleted, unlike Neo4j, where a node
            // keeps its id while it exists.
            File.WriteAllLines(file, Nodes.Where(x => x != null).Concat(Links.Select(x => Nodes[x.Start] + "\t" + x.Type + "\t" + Nodes[x.End])));
        }

        /// <summary>Runs one statement and gives its columns and rows; changed tells whether the graph changed.</summary>
        public JObject Run(string statement, JObject parameters, ref bool changed)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>> { new Dictionary<string, object>() };
            JObject result = new JObject { ["columns"] = new JArray(), ["data"] = new JArray() };
            Func<string, string> value = name => (string)parameters?[name] ?? throw new Exception("Expected parameter $" + name);
            foreach (Match clause in Clause.Matches(statement.Trim()))
            {
                string text = clause.Groups[2].Value;
                string[] items = Split.Split(text);
                switch (clause.Groups[1].Value.ToUpperInvariant())
                {
                    case "MATCH":
                        foreach (string item in items)
                            rows = rows.SelectMany(row => Match(row, Parse(item), value)).ToList();
                        break;
                    case "CREATE":
                        Match pattern = Parse(text);
                        if (pattern.Groups[5].Value != ">" || pattern.Groups[4].Value == "")
                            throw new Exception("Only a directed relationship with a name can be created: " + text);
                        foreach (Dictionary<string, object> row in rows)
                            Links.Add(new Link { Start = (int)row[pattern.Groups[1].Value], Type = pattern.Groups[4].Value.Replace("``", "`"), End = (int)row[pattern.Groups[6].Value] });
                        changed |= rows.Count > 0;
                        break;
                    case "DELETE":
                        List<object> deleted = rows.SelectMany(row => items.Select(x => row[x])).ToList();
                        Links.RemoveAll(deleted.Contains);
                        foreach (int node in deleted.OfType<int>())
                        {
                            if (Links.Any(x => x.Start == node || x.End == node))
                                throw new Exception("Cannot delete node<" + node + ">, because it still has relationships.");
                            Nodes[node] = null;
                        }
                        changed |= deleted.Count > 0;
                        break;
                    case "SET":
                        Match set = Regex.Match(text, @"^(\w+)\.name\s*=\s*\$(\w+)$");
                        if (!set.Success)
                            throw new Exception("Only SET x.name = $parameter is known: " + text);
                        foreach (Dictionary<string, object> row in rows)
                            Nodes[(int)row[set.Groups[1].Value]] = value(set.Groups[2].Value);
                        changed |= rows.Count > 0;
                        break;
                    default:
                        bool distinct = items[0].StartsWith("DISTINCT ", StringComparison.OrdinalIgnoreCase);
                        items[0] = distinct ? items[0].Substring(9).Trim() : items[0];
                        ((JArray)result["columns"]).Add(items);
                        foreach (Dictionary<string, object> row in rows)
                        {
                            JArray values = new JArray(items.Select(x => Item(x, row)));
                            if (!distinct || !result["data"].Any(x => JToken.DeepEquals(x["row"], values)))
                                ((JArray)result["data"]).Add(new JObject { ["row"] = values, ["meta"] = new JArray() });
                        }
                        break;
                }
            }
            return result;
        }

        private static Match Parse(string text)
        {
            Match pattern = Pattern.Match(text);
            if (!pattern.Success)
                throw new Exception("Unknown pattern: " + text);
            return pattern;
        }

        private IEnumerable<Dictionary<string, object>> Match(Dictionary<string, object> row, Match pattern, Func<string, string> value)
        {
            List<int> nodes = Enumerable.Range(0, Nodes.Count).Where(x => Nodes[x] != null).ToList();
            if (!pattern.Groups[6].Success)
                return nodes.Select(x => Bind(row, pattern, 1, x, value)).Where(x => x != null);
            // Each link fits once each way round it may be read: as it goes, and back for -[r]-.
            return Links.Where(x => !pattern.Groups[4].Success || x.Type == pattern.Groups[4].Value.Replace("``", "`"))
                .SelectMany(x => pattern.Groups[5].Value == ">" ? new[] { new[] { x.Start, x.End } } : new[] { new[] { x.Start, x.End }, new[] { x.End, x.Start } },
                    (link, ends) => Bind(Bind(Bind(row, pattern, 1, ends[0], value), pattern, 6, ends[1], value), pattern, 3, link, value))
                .Where(x => x != null);
        }

        // Binds the pattern's element at that group to a node or a link; null when it doesn't fit.
        private Dictionary<string, object> Bind(Dictionary<string, object> row, Match pattern, int group, object element, Func<string, string> value)
        {
            string variable = pattern.Groups[group].Value;
            if (row == null || group != 3 && pattern.Groups[group + 1].Success && Nodes[(int)element] != value(pattern.Groups[group + 1].Value))
                return null;
            if (variable == "")
                return row;
            if (row.ContainsKey(variable))
                return row[variable].Equals(element) ? row : null;
            return new Dictionary<string, object>(row) { [variable] = element };
        }

        private JToken Item(string item, Dictionary<string, object> row)
        {
            Match match = Regex.Match(item, @"^(?:(id|type)\((\w+)\)|(\w+)\.name)$", RegexOptions.IgnoreCase);
            if (!match.Success)
                throw new Exception("Unknown expression: " + item);
            if (match.Groups[3].Success)
                return Nodes[(int)row[match.Groups[3].Value]];
            object element = row[match.Groups[2].Value];
            if (match.Groups[1].Value.ToLowerInvariant() == "type")
                return ((Link)element).Type;
            return element is Link ? Links.IndexOf((Link)element) : (int)element;
        }
    }

    public class Program
    {
        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 1 ? args[1] : "http://localhost:7474/");
            listener.Start();
            Console.WriteLine("Neo4j stand-in on " + listener.Prefixes.First() + ", graph in " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                JObject answer = new JObject { ["results"] = new JArray(), ["errors"] = new JArray() };
                try
                {
                    // Any HTTP method on a path ending in /tx/commit is answered here, unlike
                    // Neo4j, which takes only POST on that endpoint.
                    if (!context.Request.Url.AbsolutePath.EndsWith("/tx/commit"))
                        throw new Exception("Only POST .../tx/commit is answered");
                    JObject request = JObject.Parse(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
                    Graph graph = new Graph(args[0]);
                    bool changed = false;
                    foreach (JToken statement in request["statements"])
                        ((JArray)answer["results"]).Add(graph.Run((string)statement["statement"], (JObject)statement["parameters"], ref changed));
                    if (changed)
                        graph.Write(args[0]);
                }
                catch (Exception ex)
                {
                    // As in Neo4j, a failed statement rolls the whole transaction back.
                    answer["results"] = new JArray();
                    ((JArray)answer["errors"]).Add(new JObject { ["code"] = "Neo.ClientError.Statement.SyntaxError", ["message"] = ex.Message });
                }
                // Every failure gives the code Neo.ClientError.Statement.SyntaxError whatever its
                // cause, unlike Neo4j, which gives a code for each kind of error.
                byte[] body = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
