// Stand-in for LINQ to SQL's mapping attributes (System.Data.Linq.Mapping) over EF Core and SQLite:
// DataContext builds its EF Core model from them.
namespace System.Data.Linq.Mapping
{
    /// <summary>Marks a class as an entity mapped to the table Name (the class name when unset).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    /// <summary>Maps a property to a column.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }
        public bool IsDbGenerated { get; set; }
    }

    /// <summary>
    /// Maps a property to a relationship: ThisKey names the key on this class, OtherKey the key on
    /// the related class; IsForeignKey marks the side that holds the foreign key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AssociationAttribute : Attribute
    {
        public string ThisKey { get; set; }
        public string OtherKey { get; set; }
        public bool IsForeignKey { get; set; }
    }
}
