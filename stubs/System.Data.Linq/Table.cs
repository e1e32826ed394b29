// Stand-in for LINQ to SQL's Table<T> (System.Data.Linq) over EF Core and SQLite: queries go to EF
// Core's provider, with the context's load options added as Include paths when they run.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.EntityFrameworkCore;

namespace System.Data.Linq
{
    public sealed class Table<TEntity> : IQueryable<TEntity> where TEntity : class
    {
        private readonly DataContext context;

        internal Table(DataContext context)
        {
            this.context = context;
            IQueryable set = context.Context.Set<TEntity>();
            Provider = new QueryProvider(context, set.Provider);
            Expression = set.Expression;
        }

        public Type ElementType => typeof(TEntity);
        public Expression Expression { get; }
        public IQueryProvider Provider { get; }

        public IEnumerator<TEntity> GetEnumerator() => Provider.CreateQuery<TEntity>(Expression).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Adds the entity; it is inserted, and gets its generated values, at SubmitChanges.</summary>
        public void InsertOnSubmit(TEntity entity) => context.Context.Add(entity);

        public void InsertAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : TEntity
        {
            foreach (TSubEntity entity in entities.ToList())
            {
                InsertOnSubmit(entity);
            }
        }

        /// <summary>Marks the entity for deletion at SubmitChanges.</summary>
        public void DeleteOnSubmit(TEntity entity) => context.Context.Remove(entity);

        public void DeleteAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : TEntity
        {
            foreach (TSubEntity entity in entities.ToList())
            {
                // EF Core's Remove attaches an entity this context does not track and marks it
                // deleted, whereas LINQ to SQL's DeleteOnSubmit throws InvalidOperationException
                // for an entity that was never attached.
                DeleteOnSubmit(entity);
            }
        }
    }

    internal sealed class Query<T> : IOrderedQueryable<T>
    {
        internal Query(QueryProvider provider, Expression expression)
        {
            Provider = provider;
            Expression = expression;
        }

        public Type ElementType => typeof(T);
        public Expression Expression { get; }
        public IQueryProvider Provider { get; }

        public IEnumerator<T> GetEnumerator() => ((QueryProvider)Provider).Run<T>(Expression).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    internal sealed class QueryProvider : IQueryProvider
    {
        private static readonly MethodInfo Include = typeof(EntityFrameworkQueryableExtensions).GetMethods()
            .Single(m => m.Name == nameof(EntityFrameworkQueryableExtensions.Include) && m.GetParameters()[1].ParameterType == typeof(string));

        private readonly DataContext context;
        private readonly IQueryProvider inner;

        internal QueryProvider(DataContext context, IQueryProvider inner)
        {
            this.context = context;
            this.inner = inner;
        }

        public IQueryable<T> CreateQuery<T>(Expression expression) => new Query<T>(this, expression);
        public IQueryable CreateQuery(Expression expression) => inner.CreateQuery(expression);
        public object Execute(Expression expression) => inner.Execute(expression);

        /// <summary>Runs a single-result query such as Single or Count, loading what the options ask for.</summary>
        public TResult Execute<TResult>(Expression expression)
        {
            if (expression is MethodCallExpression call && call.Arguments.Count > 0 && typeof(IQueryable<TResult>).IsAssignableFrom(call.Arguments[0].Type))
            {
                expression = call.Update(call.Object, call.Arguments.Skip(1).Prepend(Run<TResult>(call.Arguments[0]).Expression));
            }
            return inner.Execute<TResult>(expression);
        }

        /// <summary>The EF Core query for the expression, with an Include for each load option path of T.</summary>
        internal IQueryable<T> Run<T>(Expression expression)
        {
            IQueryable<T> query = inner.CreateQuery<T>(expression);
            if (context.LoadOptions != null)
            {
                foreach (string path in context.LoadOptions.Paths(typeof(T), ""))
                {
                    query = inner.CreateQuery<T>(Expression.Call(Include.MakeGenericMethod(typeof(T)), query.Expression, Expression.Constant(path)));
                }
            }
            return query;
        }
    }
}
