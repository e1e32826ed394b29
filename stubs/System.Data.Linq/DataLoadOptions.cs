// Stand-in for LINQ to SQL's DataLoadOptions (System.Data.Linq) over EF Core and SQLite: the rules
// become EF Include paths when a query runs.
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace System.Data.Linq
{
    public sealed class DataLoadOptions
    {
        private readonly List<(Type Type, PropertyInfo Member)> rules = new List<(Type, PropertyInfo)>();

        /// <summary>Loads the member named by the expression with every T that a query returns.</summary>
        public void LoadWith<T>(Expression<Func<T, object>> expression)
        {
            Expression body = expression.Body is UnaryExpression convert ? convert.Operand : expression.Body;
            rules.Add((typeof(T), (PropertyInfo)((MemberExpression)body).Member));
        }

        /// <summary>The Include paths for a result of the given type, following the rules from type to type.</summary>
        internal IEnumerable<string> Paths(Type type, string prefix)
        {
            foreach (PropertyInfo member in rules.Where(r => r.Type == type).Select(r => r.Member))
            {
                Type target = member.PropertyType.IsGenericType ? member.PropertyType.GetGenericArguments()[0] : member.PropertyType;
                yield return prefix + member.Name;
                foreach (string path in Paths(target, prefix + member.Name + "."))
                {
                    yield return path;
                }
            }
        }
    }
}
