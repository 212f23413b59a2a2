using System;
namespace Google2u
{
	/// <summary>
	/// One row of the localization table: its text in each language column.
	/// </summary>
	public class LocalizationRow : IGoogle2uRow
	{
		/// <summary>
		/// The language codes that head the columns, in column order.
		/// </summary>
		public static readonly string[] Columns = { "EN", "AR" };

		private readonly string[] values;

		public LocalizationRow(params string[] values)
		{
			this.values = values;
		}

		public int Length
		{
			get { return values.Length; }
		}

		public string this[int index]
		{
			get { return GetStringDataByIndex(index); }
		}

		public string GetStringDataByIndex(int index)
		{
			return index >= 0 && index < values.Length ? values[index] : string.Empty;
		}

		/// <summary>
		/// The text in the column of a language code; empty for a language the table doesn't have.
		/// </summary>
		public string GetStringData(string colID)
		{
			return GetStringDataByIndex(Array.IndexOf(Columns, colID));
		}
	}
}
