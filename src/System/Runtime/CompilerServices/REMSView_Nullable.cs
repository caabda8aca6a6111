/*
 * Declares four attribute classes in System.Runtime.CompilerServices and Microsoft.CodeAnalysis.
 * Three of them store their constructor argument in Flag, NullableFlags or Version, and set
 * AllowMultiple and Inherited to false, so a target carries at most one and derived types do not
 * inherit it. EmbeddedAttribute has no members.
 */
using System;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(
			AttributeTargets.Class
			| AttributeTargets.Struct
			| AttributeTargets.Method
			| AttributeTargets.Interface
			| AttributeTargets.Delegate,
		AllowMultiple = false,
		Inherited = false)]
	internal sealed partial class NullableContextAttribute : Attribute
	{
		public NullableContextAttribute(byte p) => Flag = p;
	}
}

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(
			AttributeTargets.Class
			| AttributeTargets.Property
			| AttributeTargets.Field
			| AttributeTargets.Event
			| AttributeTargets.Parameter
			| AttributeTargets.ReturnValue
			| AttributeTargets.GenericParameter,
		AllowMultiple = false,
		Inherited = false)]
	internal sealed partial class NullableAttribute : Attribute
	{
		/// <summary>
		/// Wraps the single byte in a one-element array, so NullableFlags is an array whichever
		/// constructor runs.
		/// </summary>
		public NullableAttribute(byte p) => NullableFlags = new byte[] { p };

		public NullableAttribute(byte[] p) => NullableFlags = p;
	}
}

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
	internal sealed partial class RefSafetyRulesAttribute : Attribute
	{
		public RefSafetyRulesAttribute(int p) => Version = p;
	}
}

namespace Microsoft.CodeAnalysis
{
	internal sealed class EmbeddedAttribute : Attribute
	{
	}
}
