// Stands in for Mono.Android's Java.Lang, Java.Interop and Java.Util bindings (only what src/ names).
using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("Device")]
[assembly: InternalsVisibleTo("Tests")]

namespace Java.Lang
{
    public class Object
    {
        // Xamarin boxes an int put into a Java.Lang.Object (e.g. View.Tag) as java.lang.Integer.
        public static implicit operator Object(int value) => new Integer(value);
    }
    public class Integer : Object
    {
        readonly int v;
        public Integer(int value) { v = value; }
        public int IntValue() => v;
        public override string ToString() => v.ToString();
    }
    public sealed class String : Object
    {
        readonly string s;
        public String(string s) { this.s = s; }
        public override string ToString() => s;
    }
    public sealed class Class : Object
    {
        public string Name { get; private set; }
        public static Class FromType(System.Type type) => new Class { Name = type.FullName };
    }
}

namespace Java.Interop
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class ExportAttribute : System.Attribute
    {
        public ExportAttribute(string name = null) { Name = name; }
        public string Name { get; }
    }
}

// Named only in a using line of src/: Locale is the smallest Java.Util type kept so the using compiles.
namespace Java.Util { public class Locale : Java.Lang.Object { } }
