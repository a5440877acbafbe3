// Stand-in for the Boo and UnityScript runtime helpers that the converted scripts call:
// late-bound member access, operators on boxed numbers, truth tests and coercions.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        internal const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Field or property by name on the target's type or its bases, public or not.
        internal static MemberInfo FindMember(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(name, Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
                FieldInfo f = t.GetField(name, Instance | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        internal static object Rethrow(TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
            return null;
        }

        /// <summary>target.name = value, the value converted to the member's type (e.g. int 200 into a float).</summary>
        public static object SetProperty(object target, string name, object value)
        {
            if (target == null) throw new NullReferenceException("SetProperty '" + name + "' on null");
            MemberInfo m = FindMember(target.GetType(), name);
            try
            {
                if (m is FieldInfo f) f.SetValue(target, Coerce(value, f.FieldType));
                else if (m is PropertyInfo p && p.CanWrite) p.SetValue(target, Coerce(value, p.PropertyType));
                else throw new MissingMemberException(target.GetType().Name, name);
            }
            catch (TargetInvocationException e) { Rethrow(e); }
            return value;
        }

        public static float UnboxSingle(object o) => o is float f ? f : Convert.ToSingle(o, CultureInfo.InvariantCulture);
        public static int UnboxInt32(object o) => o is int i ? i : Convert.ToInt32(o, CultureInfo.InvariantCulture);
        public static bool UnboxBoolean(object o) => o is bool b ? b : Convert.ToBoolean(o, CultureInfo.InvariantCulture);

        public static string op_Addition(string a, string b) => string.Concat(a, b);
        public static string op_Addition(string a, object b) => string.Concat(a, b);
        public static string op_Addition(object a, string b) => string.Concat(a, b);

        static bool IsNumber(object o) => o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint
            || o is long || o is ulong || o is float || o is double || o is decimal || o is char;

        /// <summary>
        /// A binary operator on numbers by its method name ("op_Subtraction", "op_LessThan", ...).
        /// Numbers are widened to the wider operand type (int with float gives float).
        /// </summary>
        public static object InvokeBinaryOperator(string op, object a, object b)
        {
            // Only two plain numbers are handled, and any other operands throw. The Boo runtime
            // also looks for a user-defined operator method on the operand types, such as Vector3
            // subtraction.
            if (IsNumber(a) && IsNumber(b))
            {
                bool isDouble = a is double || b is double, isFloat = a is float || b is float, isLong = a is long || b is long
                    || a is ulong || b is ulong || a is uint || b is uint;
                if (a is decimal || b is decimal) isDouble = true;
                if (isDouble || isFloat)
                {
                    double x = Convert.ToDouble(a, CultureInfo.InvariantCulture), y = Convert.ToDouble(b, CultureInfo.InvariantCulture);
                    object r = Arith(op, x, y);
                    return r is double d && !isDouble ? (object)(float)d : r;
                }
                long lx = Convert.ToInt64(a, CultureInfo.InvariantCulture), ly = Convert.ToInt64(b, CultureInfo.InvariantCulture);
                object lr = ArithLong(op, lx, ly);
                return lr is long l && !isLong ? (object)(int)l : lr;
            }
            throw new InvalidOperationException("No operator " + op + " for " + TypeName(a) + " and " + TypeName(b));
        }

        static string TypeName(object o) => o == null ? "null" : o.GetType().Name;

        static object Arith(string op, double x, double y)
        {
            // Only subtraction and three comparisons are known here, and any other operator name
            // throws. The Boo runtime also handles addition, multiplication, division, modulus and
            // equality on numbers.
            switch (op)
            {
                case "op_Subtraction": return x - y;
                case "op_LessThan": return x < y;
                case "op_GreaterThan": return x > y;
                case "op_GreaterThanOrEqual": return x >= y;
            }
            throw new InvalidOperationException("No numeric operator " + op);
        }

        static object ArithLong(string op, long x, long y)
        {
            if (op == "op_Subtraction") return x - y;
            return Arith(op, x, y);
        }

        /// <summary>Truth of a value: null is false, numbers are true when not 0, a type's own bool conversion, else true.</summary>
        public static bool ToBool(object o)
        {
            if (o == null) return false;
            if (o is bool b) return b;
            MethodInfo conv = FindConversion(o.GetType(), o.GetType(), typeof(bool));
            if (conv != null) return (bool)conv.Invoke(null, new[] { o });
            if (IsNumber(o)) return Convert.ToDouble(o, CultureInfo.InvariantCulture) != 0;
            if (o is string s) return s.Length > 0;
            return true;
        }

        // op_Implicit/op_Explicit declared on `owner` (or its bases) converting `from` into exactly `to`.
        static MethodInfo FindConversion(Type owner, Type from, Type to)
        {
            return owner.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .Where(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == to
                            && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(from))
                .OrderBy(m => m.Name == "op_Implicit" ? 0 : 1).FirstOrDefault();
        }

        internal static bool Fits(object v, Type t)
        {
            if (v == null) return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
            if (t.IsInstanceOfType(v)) return true;
            if (IsNumber(v) && (t.IsPrimitive || t == typeof(decimal)) && t != typeof(bool)) return true;
            return FindConversion(v.GetType(), v.GetType(), t) != null || FindConversion(t, v.GetType(), t) != null;
        }

        /// <summary>The value as type t: itself when it already is one, numbers converted, else a conversion operator.</summary>
        public static object Coerce(object value, Type t)
        {
            if (value == null) return t.IsValueType && Nullable.GetUnderlyingType(t) == null ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(value)) return value;
            if (t.IsEnum && IsNumber(value)) return Enum.ToObject(t, value);
            if (IsNumber(value) && (t.IsPrimitive || t == typeof(decimal)))
                return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
            MethodInfo conv = FindConversion(value.GetType(), value.GetType(), t) ?? FindConversion(t, value.GetType(), t);
            if (conv != null) return conv.Invoke(null, new[] { value });
            throw new InvalidCastException("Cannot convert " + value.GetType().Name + " to " + t.Name);
        }
    }
}

namespace UnityScript.Lang
{
    using Boo.Lang.Runtime;

    public static class UnityRuntimeServices
    {
        /// <summary>target.name, a field or property, public or not.</summary>
        public static object GetProperty(object target, string name)
        {
            if (target == null) throw new NullReferenceException("GetProperty '" + name + "' on null");
            MemberInfo m = RuntimeServices.FindMember(target.GetType(), name);
            try
            {
                if (m is FieldInfo f) return f.GetValue(target);
                if (m is PropertyInfo p && p.CanRead) return p.GetValue(target);
            }
            catch (TargetInvocationException e) { return RuntimeServices.Rethrow(e); }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        /// <summary>
        /// Calls target.name(args), finding the method by name and arguments. A returned IEnumerator
        /// on a script (an instance of scriptBaseType) is started as a coroutine and the Coroutine returned.
        /// </summary>
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            if (target == null) throw new NullReferenceException("Invoke '" + name + "' on null");
            args = args ?? new object[0];
            MethodInfo best = null;
            int bestScore = -1;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(RuntimeServices.Instance | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != args.Length) continue;
                    int score = 0;
                    for (int i = 0; i < ps.Length && score >= 0; i++)
                    {
                        if (!RuntimeServices.Fits(args[i], ps[i].ParameterType)) score = -1;
                        else if (args[i] != null && args[i].GetType() == ps[i].ParameterType) score++;
                    }
                    if (score > bestScore) { best = m; bestScore = score; }
                }
            }
            if (best == null) throw new MissingMethodException(target.GetType().Name, name);
            ParameterInfo[] bp = best.GetParameters();
            object[] call = new object[args.Length];
            for (int i = 0; i < args.Length; i++) call[i] = RuntimeServices.Coerce(args[i], bp[i].ParameterType);
            object result;
            try { result = best.Invoke(target, call); }
            catch (TargetInvocationException e) { return RuntimeServices.Rethrow(e); }
            if (result is IEnumerator routine && scriptBaseType != null && scriptBaseType.IsInstanceOfType(target)
                && target is UnityEngine.MonoBehaviour script)
                return script.StartCoroutine(routine);
            return result;
        }

        /// <summary>Enumerator over a collection (a list's one lets Update write back the current item).</summary>
        public static IEnumerator GetEnumerator(object o)
        {
            if (o == null) throw new NullReferenceException("GetEnumerator on null");
            if (o is IList list && !list.IsReadOnly) return new ListEnumerator(list);
            if (o is IEnumerable e) return e.GetEnumerator();
            if (o is IEnumerator it) return it;
            throw new InvalidCastException(o.GetType().Name + " is not enumerable");
        }

        /// <summary>Writes a changed loop variable back into the list being walked; nothing for other collections.</summary>
        public static void Update(IEnumerator e, object newValue)
        {
            if (e is ListEnumerator le) le.Set(newValue);
        }

        sealed class ListEnumerator : IEnumerator
        {
            readonly IList list;
            int index = -1;
            public ListEnumerator(IList list) { this.list = list; }
            public object Current => list[index];
            public bool MoveNext() => ++index < list.Count;
            public void Reset() { index = -1; }
            public void Set(object v)
            {
                Type lt = list.GetType(), t = lt.IsArray ? lt.GetElementType() : lt.GetInterfaces()
                    .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IList<>))
                    ?.GetGenericArguments()[0] ?? typeof(object);
                list[index] = RuntimeServices.Coerce(v, t);
            }
        }
    }

    public static class Extensions
    {
        /// <summary>The `length` of an array as UnityScript reads it.</summary>
        public static int get_length(Array a) => a.Length;
    }
}
