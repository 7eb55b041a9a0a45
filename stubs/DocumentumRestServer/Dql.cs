// Stand-in for the Documentum REST service: evaluates the DQL subset the exporter sends
// (SELECT [DISTINCT] columns FROM one type [alias] [WHERE conditions joined by AND]) over the data file's objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DocumentumRestServer
{
    public class DqlException : Exception
    {
        public DqlException(string message) : base(message)
        {
        }
    }

    internal class DqlRow
    {
        public JObject Source;
        public string FromType;
        public JObject Properties;
    }

    internal class Dql
    {
        private static readonly string[] Keywords = { "WHERE", "AND", "IN", "ANY", "FROM", "SELECT", "DISTINCT" };
        private readonly List<string> _tokens;
        private readonly Func<string, IEnumerable<JObject>> _objectsOfType;
        private int _pos;

        private Dql(List<string> tokens, Func<string, IEnumerable<JObject>> objectsOfType)
        {
            _tokens = tokens;
            _objectsOfType = objectsOfType;
        }

        /// <summary>Runs a query; objectsOfType gives the objects of a type and its subtypes, or throws for an unknown type.</summary>
        public static List<DqlRow> Run(string text, Func<string, IEnumerable<JObject>> objectsOfType)
        {
            var dql = new Dql(Tokenize(text ?? ""), objectsOfType);
            var rows = dql.Query();
            // Anything left after the query, for example an ORDER BY clause that DQL itself
            // accepts, fails here as unexpected.
            dql.Accept(";");
            if (dql._pos < dql._tokens.Count)
                throw new DqlException("Unexpected '" + dql._tokens[dql._pos] + "' in the query");
            return rows;
        }

        public static string Text(JToken token)
        {
            switch (token?.Type)
            {
                case null:
                case JTokenType.Null:
                    return null;
                case JTokenType.Boolean:
                    return (bool)token ? "true" : "false";
                case JTokenType.Array:
                    return string.Join(",", token.Select(Text));
                default:
                    return Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
            }
        }

        private List<DqlRow> Query()
        {
            Expect("SELECT");
            var distinct = Accept("DISTINCT");
            var rawColumns = new List<string>();
            do rawColumns.Add(Next()); while (Accept(","));
            Expect("FROM");
            var type = Next();
            if (!IsName(type))
                throw new DqlException("Expected a type name but found '" + type + "'");
            string alias = null;
            if (_pos < _tokens.Count && IsName(_tokens[_pos]) && !Keywords.Contains(_tokens[_pos].ToUpperInvariant()))
                alias = Next();
            // A FROM list with several types is rejected, whereas DQL allows queries joining more
            // than one type.
            if (Peek(","))
                throw new DqlException("A query over more than one type is not supported");
            var columns = rawColumns.Select(x => Attribute(x, type, alias)).ToList();
            var conditions = new List<Func<JObject, bool>>();
            if (Accept("WHERE"))
                do conditions.Add(Condition(type, alias)); while (Accept("AND"));

            var rows = new List<DqlRow>();
            foreach (var o in _objectsOfType(type).Where(o => conditions.All(c => c(o))))
            {
                var flatten = !columns.Contains("r_object_id") && columns.Any(c => o[c] is JArray);
                var count = flatten ? Math.Max(1, columns.Max(c => (o[c] as JArray)?.Count ?? 0)) : 1;
                for (var i = 0; i < count; i++)
                {
                    var properties = new JObject();
                    foreach (var c in columns)
                        properties[c] = flatten && o[c] is JArray a
                            ? (i < a.Count ? a[i].DeepClone() : JValue.CreateNull())
                            : o[c]?.DeepClone() ?? JValue.CreateNull();
                    rows.Add(new DqlRow { Source = o, FromType = type, Properties = properties });
                }
            }
            return distinct
                ? rows.GroupBy(r => r.Properties.ToString(Formatting.None)).Select(g => g.First()).ToList()
                : rows;
        }

        private Func<JObject, bool> Condition(string type, string alias)
        {
            var any = Accept("ANY");
            var attribute = Attribute(Next(), type, alias);
            List<JToken> candidates;
            bool equal;
            if (Accept("IN"))
            {
                Expect("(");
                if (Peek("SELECT"))
                    candidates = Query().SelectMany(r => Flatten(r.Properties.Properties().First().Value)).ToList();
                else
                {
                    candidates = new List<JToken>();
                    do candidates.Add(Literal()); while (Accept(","));
                }
                Expect(")");
                equal = true;
            }
            else
            {
                var op = Next();
                // Only =, <> and != are accepted, while DQL also has comparisons such as <, >,
                // LIKE and IS NULL.
                if (op != "=" && op != "<>" && op != "!=")
                    throw new DqlException("The operator '" + op + "' is not supported");
                candidates = new List<JToken> { Literal() };
                equal = op == "=";
            }
            return o =>
            {
                var value = o[attribute];
                if (value is JArray && !any)
                    throw new DqlException("The repeating attribute '" + attribute + "' needs ANY in a condition");
                var values = Flatten(value).ToList();
                return equal
                    ? values.Any(v => candidates.Any(c => Equal(v, c)))
                    : values.Count == 0 || values.Any(v => !candidates.Any(c => Equal(v, c)));
            };
        }

        private static IEnumerable<JToken> Flatten(JToken value)
        {
            if (value is JArray array)
                return array;
            return value == null || value.Type == JTokenType.Null ? Enumerable.Empty<JToken>() : new[] { value };
        }

        /// <summary>Numbers (and booleans as 0/1) compare by value when either side is one; text compares exactly.</summary>
        private static bool Equal(JToken a, JToken b)
        {
            if (IsNumber(a) || IsNumber(b))
                return Number(a, out var p) && Number(b, out var q) && p == q;
            var x = Text(a);
            return x != null && x == Text(b);
        }

        private static bool IsNumber(JToken t) =>
            t.Type == JTokenType.Integer || t.Type == JTokenType.Float || t.Type == JTokenType.Boolean;

        private static bool Number(JToken t, out double number)
        {
            if (t.Type != JTokenType.Boolean)
                return double.TryParse(Text(t), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            number = (bool)t ? 1 : 0;
            return true;
        }

        private static string Attribute(string name, string type, string alias)
        {
            if (!IsName(name))
                throw new DqlException("Expected an attribute name but found '" + name + "'");
            var dot = name.LastIndexOf('.');
            if (dot >= 0)
            {
                var qualifier = name.Substring(0, dot);
                if (!qualifier.Equals(alias, StringComparison.OrdinalIgnoreCase) && !qualifier.Equals(type, StringComparison.OrdinalIgnoreCase))
                    throw new DqlException("Unknown qualifier '" + qualifier + "'");
                name = name.Substring(dot + 1);
            }
            return name.ToLowerInvariant();
        }

        /// <summary>
        /// Only quoted strings and plain numbers count as values here; other DQL value forms, such
        /// as DATE(...), fail with "Expected a value".
        /// </summary>
        private JToken Literal()
        {
            var token = Next();
            if (token.StartsWith("'"))
                return new JValue(token.Substring(1));
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                return number % 1 == 0 ? new JValue((long)number) : new JValue(number);
            throw new DqlException("Expected a value but found '" + token + "'");
        }

        private static bool IsName(string token) => char.IsLetter(token[0]) && token.All(IsNameChar);

        private static bool IsNameChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '$';

        private bool Peek(string token) =>
            _pos < _tokens.Count && !_tokens[_pos].StartsWith("'") && _tokens[_pos].Equals(token, StringComparison.OrdinalIgnoreCase);

        private bool Accept(string token)
        {
            if (!Peek(token))
                return false;
            _pos++;
            return true;
        }

        private void Expect(string token)
        {
            if (!Accept(token))
                throw new DqlException("Expected " + token + (_pos < _tokens.Count ? " but found '" + _tokens[_pos] + "'" : " at the end of the query"));
        }

        private string Next()
        {
            if (_pos >= _tokens.Count)
                throw new DqlException("Unexpected end of the query");
            return _tokens[_pos++];
        }

        /// <summary>String literals come back as a token starting with a single quote (without the closing one).</summary>
        private static List<string> Tokenize(string text)
        {
            var tokens = new List<string>();
            var i = 0;
            while (i < text.Length)
            {
                var c = text[i];
                if (char.IsWhiteSpace(c))
                    i++;
                else if (c == '\'')
                {
                    var literal = new StringBuilder("'");
                    for (i++; ; i++)
                    {
                        if (i >= text.Length)
                            throw new DqlException("Unterminated string literal");
                        if (text[i] == '\'' && (i + 1 >= text.Length || text[i + 1] != '\''))
                            break;
                        if (text[i] == '\'')
                            i++;
                        literal.Append(text[i]);
                    }
                    i++;
                    tokens.Add(literal.ToString());
                }
                else if (IsNameChar(c) || c == '-' && i + 1 < text.Length && char.IsDigit(text[i + 1]))
                {
                    var start = i++;
                    while (i < text.Length && IsNameChar(text[i]))
                        i++;
                    tokens.Add(text.Substring(start, i - start));
                }
                else if (i + 1 < text.Length && (text.Substring(i, 2) == "<>" || text.Substring(i, 2) == "!="))
                {
                    tokens.Add(text.Substring(i, 2));
                    i += 2;
                }
                else
                {
                    tokens.Add(c.ToString());
                    i++;
                }
            }
            return tokens;
        }
    }
}
