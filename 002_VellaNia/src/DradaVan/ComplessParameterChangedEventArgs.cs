/*
 * Event data for a parameter change: the new value as a plain object, the kind of edit and the
 * sound bank it concerns. All three are fixed at construction and exposed read-only.
 */
using System;

namespace VellaNia.DradaVan
{
	using VellaNia.DradaVan.Controls;
	using VellaNia.DradaVan.Objects;

	public class ComplessParameterChangedEventArgs : EventArgs
	{
		private readonly object value;
		private readonly EditTypes editType;
		private readonly FensaRaSoundBank bank;

		public ComplessParameterChangedEventArgs(object value, EditTypes editType, FensaRaSoundBank bank)
		{
			this.value = value;
			this.editType = editType;
			this.bank = bank;
		}

		public object Value
		{
			get { return value; }
		}

		public EditTypes EditType
		{
			get { return editType; }
		}

		public FensaRaSoundBank Bank
		{
			get { return bank; }
		}
	}
}
