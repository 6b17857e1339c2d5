using System;
using System.Drawing;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Arkanoid.Tests
{
	/// <summary>
	/// Reaches the private members through which MainForm joins the modes (its timer's handler,
	/// its input handlers, the current mode), as the running program does.
	/// </summary>
	static class Reach
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static FieldInfo Field(object o, string name)
		{
			for (Type t = o.GetType(); ; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
		}
		public static object Get(object o, string name)
		{
			return Field(o, name).GetValue(o);
		}
		public static void Set(object o, string name, object value)
		{
			Field(o, name).SetValue(o, value);
		}
		public static object Call(object o, string name, params object[] args)
		{
			Type[] types = Array.ConvertAll(args, a => a.GetType());
			return o.GetType().GetMethod(name, All, null, types, null).Invoke(o, args);
		}
		/// <summary>
		/// JPEG and blending may move a channel by a step or two.
		/// </summary>
		public static void Near(Color expected, Color actual)
		{
			Assert.True(Math.Abs(expected.R - actual.R) <= 2 && Math.Abs(expected.G - actual.G) <= 2 &&
				Math.Abs(expected.B - actual.B) <= 2, "expected " + expected + ", was " + actual);
		}
	}
}
