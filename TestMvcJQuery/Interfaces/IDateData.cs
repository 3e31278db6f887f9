/*
 * Date range and text strings that the home controller hands to its view.
 */
using System;

namespace TestMvcJQuery.Interfaces
{
	public interface IDateData
	{
		string DateFrom { get; set; }
		string DateTo { get; set; }
		string TextArea { get; set; }
	}
}
