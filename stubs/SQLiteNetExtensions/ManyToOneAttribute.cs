// Stand-in for SQLiteNetExtensions.Attributes.ManyToOneAttribute (SQLiteNetExtensions): marks a many-to-one relationship property.
using System;

namespace SQLiteNetExtensions.Attributes
{
    /// <summary>
    /// Marks a property as the "one" side of a many-to-one relationship. Only a marker here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ManyToOneAttribute : Attribute
    {
    }
}
