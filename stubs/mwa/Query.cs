/*
 * Part of the MWA REST server stand-in: the list query of its GET/DELETE requests.
 * filter=<field><op><value>[,<field><op><value>...]  a match of any term (comma = or);
 * several filter= parameters must all match (and). Operators: == != =@ (contains) !@ < <= > >=.
 * A field a_b names the member b of the object a (status_name -> status.name); a missing value is "".
 * sort=<field>+ | <field>- (several are applied in order), offset=<n>, limit=<n>.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace MwaStandIn
{
    sealed class Query
    {
        static readonly string[] Operators = { "==", "!=", "=@", "!@", "<=", ">=", "<", ">" };

        readonly List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();

        public static Query Parse(string queryString)
        {
            var query = new Query();
            foreach (var part in queryString.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                string key = eq < 0 ? part : part.Substring(0, eq);
                string value = eq < 0 ? string.Empty : part.Substring(eq + 1);
                query.parameters.Add(new KeyValuePair<string, string>(Uri.UnescapeDataString(key), Uri.UnescapeDataString(value)));
            }
            return query;
        }

        public string Get(string key)
        {
            return parameters.Where(x => x.Key == key).Select(x => x.Value).LastOrDefault();
        }

        /// <summary>The items that match every filter.</summary>
        public List<JsonObject> Select(IEnumerable<JsonObject> items)
        {
            var filters = parameters.Where(x => x.Key == "filter").Select(x => x.Value.Split(',').Select(ParseTerm).ToList()).ToList();
            return items.Where(item => filters.All(terms => terms.Any(term => term(item)))).ToList();
        }

        /// <summary>Filtered, sorted, offset and limited: {totalCount,count,models}.</summary>
        public JsonObject Page(IEnumerable<JsonObject> items)
        {
            var selected = Select(items);
            IEnumerable<JsonObject> page = selected;
            IOrderedEnumerable<JsonObject> sorted = null;
            foreach (var sort in parameters.Where(x => x.Key == "sort").Select(x => x.Value))
            {
                bool descend = sort.EndsWith("-");
                string field = sort.TrimEnd('+', '-', ' ');
                Func<JsonObject, string> key = x => Field(x, field);
                var comparer = Comparer<string>.Create(Compare);
                sorted = sorted == null
                    ? (descend ? selected.OrderByDescending(key, comparer) : selected.OrderBy(key, comparer))
                    : (descend ? sorted.ThenByDescending(key, comparer) : sorted.ThenBy(key, comparer));
                page = sorted;
            }
            if (int.TryParse(Get("offset"), out int offset))
            {
                page = page.Skip(offset);
            }
            if (int.TryParse(Get("limit"), out int limit))
            {
                page = page.Take(limit);
            }
            var models = new JsonArray(page.Select(x => x.DeepClone()).ToArray());
            return new JsonObject { ["totalCount"] = selected.Count, ["count"] = models.Count, ["models"] = models };
        }

        static Func<JsonObject, bool> ParseTerm(string term)
        {
            int at = term.IndexOfAny(new[] { '=', '!', '<', '>' });
            if (at <= 0)
            {
                throw new FormatException("bad filter " + term);
            }
            string field = term.Substring(0, at);
            string op = Operators.First(o => string.CompareOrdinal(term, at, o, 0, o.Length) == 0);
            string value = term.Substring(at + op.Length);
            switch (op)
            {
                case "==": return x => string.Equals(Field(x, field), value, StringComparison.OrdinalIgnoreCase);
                case "!=": return x => !string.Equals(Field(x, field), value, StringComparison.OrdinalIgnoreCase);
                case "=@": return x => Field(x, field).Contains(value, StringComparison.OrdinalIgnoreCase);
                case "!@": return x => !Field(x, field).Contains(value, StringComparison.OrdinalIgnoreCase);
                case "<": return x => Compare(Field(x, field), value) < 0;
                case "<=": return x => Compare(Field(x, field), value) <= 0;
                case ">": return x => Compare(Field(x, field), value) > 0;
                default: return x => Compare(Field(x, field), value) >= 0;
            }
        }

        /// <summary>Numbers compare as numbers, anything else ordinally.</summary>
        static int Compare(string a, string b)
        {
            if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out double x) &&
                double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out double y))
            {
                return x.CompareTo(y);
            }
            return string.CompareOrdinal(a, b);
        }

        static string Field(JsonObject item, string field)
        {
            JsonNode node = item.ContainsKey(field) ? item[field] : null;
            if (node == null)
            {
                node = item;
                foreach (var name in field.Split('_'))
                {
                    node = node is JsonObject o && o.ContainsKey(name) ? o[name] : null;
                }
            }
            if (node == null)
            {
                return string.Empty;
            }
            return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
        }
    }
}
