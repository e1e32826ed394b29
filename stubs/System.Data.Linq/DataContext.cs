// Stand-in for LINQ to SQL's DataContext (System.Data.Linq), which exists only in .NET Framework
// and talks only to SQL Server: SQL, change tracking and eager loading are handed to EF Core over
// an SQLite database file.
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;
using System.Linq;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Query.SqlExpressions;

namespace System.Data.Linq
{
    public class DataContext : IDisposable
    {
        internal readonly MappedContext Context;

        /// <summary>Opens the SQLite database that the connection string names.</summary>
        public DataContext(string connectionString)
        {
            Context = new MappedContext(connectionString, GetType().Assembly);
        }

        /// <summary>What queries load with their results; read when a query runs.</summary>
        public DataLoadOptions LoadOptions { get; set; }

        /// <summary>Kept for callers; it has no effect here.</summary>
        public bool DeferredLoadingEnabled { get; set; }

        public Table<TEntity> GetTable<TEntity>() where TEntity : class => new Table<TEntity>(this);

        /// <summary>Writes the inserts, changes and deletions of this context.</summary>
        public void SubmitChanges() => Context.SaveChanges();

        /// <summary>Creates the tables from the mappings.</summary>
        public void CreateDatabase() => Context.Database.EnsureCreated();

        public void Dispose() => Context.Dispose();
    }

    /// <summary>The EF Core context whose model is built from the [Table] classes of one assembly.</summary>
    internal sealed class MappedContext : DbContext
    {
        private readonly string connectionString;
        internal readonly Assembly Mappings;

        internal MappedContext(string connectionString, Assembly mappings)
        {
            this.connectionString = connectionString;
            Mappings = mappings;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options.UseSqlite(connectionString).ReplaceService<IModelCacheKeyFactory, MappingsCacheKey>();
        }

        protected override void OnModelCreating(ModelBuilder model)
        {
            model.HasDbFunction(typeof(SqlMethods).GetMethod(nameof(SqlMethods.Like)))
                .HasTranslation(args => new LikeExpression(args[0], args[1], null, null));
            List<Type> tables = Mappings.GetTypes().Where(t => t.GetCustomAttribute<TableAttribute>() != null).ToList();
            foreach (Type type in tables)
            {
                var entity = model.Entity(type).ToTable(type.GetCustomAttribute<TableAttribute>().Name ?? type.Name);
                var keys = new List<string>();
                foreach (PropertyInfo property in type.GetProperties())
                {
                    ColumnAttribute column = property.GetCustomAttribute<ColumnAttribute>();
                    if (column == null)
                    {
                        if (property.GetCustomAttribute<AssociationAttribute>() == null)
                        {
                            entity.Ignore(property.Name);
                        }
                        continue;
                    }
                    var columnBuilder = entity.Property(property.Name);
                    if (column.IsPrimaryKey)
                    {
                        keys.Add(property.Name);
                        if (column.IsDbGenerated) columnBuilder.ValueGeneratedOnAdd(); else columnBuilder.ValueGeneratedNever();
                    }
                }
                entity.HasKey(keys.ToArray());
            }
            foreach (Type type in tables)
            {
                foreach (PropertyInfo property in type.GetProperties())
                {
                    AssociationAttribute association = property.GetCustomAttribute<AssociationAttribute>();
                    if (association != null)
                    {
                        Relate(model, type, property, association);
                    }
                }
            }
        }

        /// <summary>
        /// One relationship per association, without cascading deletes: a list is the principal side
        /// of one-to-many, IsForeignKey the dependent side, and any other reference one-to-one.
        /// </summary>
        private static void Relate(ModelBuilder model, Type type, PropertyInfo property, AssociationAttribute association)
        {
            var entity = model.Entity(type);
            if (property.PropertyType.IsGenericType)
            {
                Type other = property.PropertyType.GetGenericArguments()[0];
                entity.HasMany(other, property.Name).WithOne().HasForeignKey(association.OtherKey)
                    .HasPrincipalKey(association.ThisKey).OnDelete(DeleteBehavior.NoAction);
            }
            else if (association.IsForeignKey)
            {
                entity.HasOne(property.PropertyType, property.Name).WithMany().HasForeignKey(association.ThisKey)
                    .HasPrincipalKey(association.OtherKey).OnDelete(DeleteBehavior.NoAction);
            }
            else
            {
                entity.HasOne(property.PropertyType, property.Name).WithOne().HasForeignKey(property.PropertyType, association.OtherKey)
                    .HasPrincipalKey(type, association.ThisKey).OnDelete(DeleteBehavior.NoAction);
            }
        }
    }

    /// <summary>Keeps one built model per assembly of mappings.</summary>
    internal sealed class MappingsCacheKey : IModelCacheKeyFactory
    {
        public object Create(DbContext context, bool designTime) => (((MappedContext)context).Mappings, designTime);
    }
}
