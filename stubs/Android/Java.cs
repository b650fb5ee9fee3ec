// Stands in for the Java types that Mono.Android binds (Java.Lang, Java.IO, Java.Util): the app's calls only.
using System;

namespace Java.Lang
{
    /// <summary>The base of every bound Java type; here a plain .NET object.</summary>
    public class Object : IDisposable
    {
        public Object() { }
        public IntPtr Handle => IntPtr.Zero;
        public virtual void Dispose() { }
        public T JavaCast<T>() where T : class => this as T;

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator int(Object value) => value is Integer i ? i.Value : int.Parse(value.ToString());
    }

    public sealed class String : Object
    {
        readonly string _value;
        public String(string value) { _value = value; }
        public override string ToString() => _value;
        public override bool Equals(object obj) => obj is String s && s._value == _value;
        public override int GetHashCode() => _value.GetHashCode();
    }

    public sealed class Integer : Object
    {
        public readonly int Value;
        public Integer(int value) { Value = value; }
        public override string ToString() => Value.ToString();
    }

    public sealed class Long : Object
    {
        public readonly long Value;
        public Long(long value) { Value = value; }
        public override string ToString() => Value.ToString();
    }

    public sealed class Boolean : Object
    {
        public readonly bool Value;
        public Boolean(bool value) { Value = value; }
        public override string ToString() => Value ? "true" : "false";
    }

    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class Class : Object
    {
        public readonly Type Type;
        Class(Type type) { Type = type; }
        public static Class FromType(Type type) => new Class(type);
        public string CanonicalName => Type.FullName;
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public File(File dir, string name) { Path = System.IO.Path.Combine(dir.Path, name); }
        public File(string dir, string name) { Path = System.IO.Path.Combine(dir, name); }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        public bool Mkdirs() { System.IO.Directory.CreateDirectory(Path); return true; }
        public bool Delete() { if (System.IO.File.Exists(Path)) System.IO.File.Delete(Path); return true; }
        public bool SetReadable(bool readable) => true;
        public long Length() => System.IO.File.Exists(Path) ? new System.IO.FileInfo(Path).Length : 0;
        public override string ToString() => Path;
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public static readonly Locale English = new Locale("en");
        public static Locale Default => English;
        public Locale(string language) { Language = language; }
        public string Language { get; }
    }
}
