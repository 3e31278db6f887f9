/*
 * Plain property holder for IDateData, which the parameterless HomeController constructor creates.
 */
using System;
using TestMvcJQuery.Interfaces;

namespace TestMvcJQuery.Models
{
	public class DateData : IDateData
	{
		public string DateFrom { get; set; }
		public string DateTo { get; set; }
		public string TextArea { get; set; }
	}
}
