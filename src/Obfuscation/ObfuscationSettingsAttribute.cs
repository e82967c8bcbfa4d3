/*
 * Defines an internal attribute that can be applied several times to an assembly, type, member or
 * parameter, and that derived targets do not inherit. It carries three flags and one feature
 * string. Each value sits in one private field behind a paired get and set method rather than a
 * property.
 */
using System;
using System.Runtime.InteropServices;

namespace Obfuscation
{
	[AttributeUsage(
        		AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct |
	        	AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property |
	        	AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface |
        		AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true,
		        Inherited = false)]
    [ComVisible(true)]
	internal sealed class ObfuscationSettingsAttribute : Attribute
	{
		/// <summary>
		/// Unset flags read as false and the unset feature reads as null.
		/// </summary>
		private bool exclude;
		private bool applyToMembers;
		private bool stripAfterObfuscation;
		private string feature;

		public bool GetExclude()
		{
			return this.exclude;
		}

		public void SetExclude(bool value)
		{
			this.exclude = value;
		}

		public bool GetApplyToMembers()
		{
			return this.applyToMembers;
		}

		public void SetApplyToMembers(bool value)
		{
			this.applyToMembers = value;
		}

		/// <summary>
		/// A null value reads back as null.
		/// </summary>
		public string GetFeature()
		{
			return this.feature;
		}

		/// <summary>
		/// The value is stored as given, with no validation.
		/// </summary>
		public void SetFeature(string value)
		{
			this.feature = value;
		}

		public bool GetStripAfterObfuscation()
		{
			return this.stripAfterObfuscation;
		}

		public void SetStripAfterObfuscation(bool value)
		{
			this.stripAfterObfuscation = value;
		}
	}
}
