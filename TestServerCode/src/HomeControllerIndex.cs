/*
 * Checks HomeController.Index with date data passed in through the constructor. Each test builds
 * the data, calls Index and reads the result: the view name, the model's three strings and
 * ViewBag.Message. The data is either a Moq stub with fixed returns or a real DateData.
 */
using System;
using System.Web.Mvc;
using NUnit.Framework;
using TestMvcJQuery.Controllers;
using Moq;
using TestMvcJQuery.Interfaces;
using TestMvcJQuery.Models;

namespace TestServerCode
{
	public class HomeControllerIndex
	{
		public HomeControllerIndex()
		{
		}
		
		#region Tests for Index

		[Test]
		public void Index_Should_Return_Type_Of_IndexView()
		{	
			var mockDateData = new Mock<IDateData>();

			// Each stubbed property returns a fixed string, so the asserts below can only pass if
			// Index hands back the injected object's values.
			mockDateData.Setup(req => req.DateFrom).Returns("12/12/2012 14:16:01");
			mockDateData.Setup(req => req.DateTo).Returns("16/12/2012 14:16:01");
			mockDateData.Setup(req => req.TextArea).Returns("Hello there from mock property!");

			var controller = new HomeController(mockDateData.Object);
			var result = controller.Index() as ViewResult;
			// The model is read through IDateData, so any model implementing it is accepted here.
			var model = result.Model as IDateData;
			
			Assert.AreEqual("Index", result.ViewName, "View name should have been {0}", "Index");
			Assert.AreEqual("12/12/2012 14:16:01", model.DateFrom);
			Assert.AreEqual("16/12/2012 14:16:01", model.DateTo);
			Assert.AreEqual("Hello there from mock property!", model.TextArea);
		}
		
		[Test]
		public void Index_Should_Return_IDatData_Model()
		{	
			// Plain DateData with nothing assigned, so the asserted values come from Index or
			// DateData itself.
			var mockDateData = new DateData() ;
			
			var controller = new HomeController(mockDateData);
			var result = controller.Index() as ViewResult;
			
			// This is an exact type comparison, so a subclass of DateData as model would fail.
			Assert.AreEqual(typeof(DateData), result.Model.GetType());
			Assert.IsNotNull(result.Model);
						
			Assert.AreEqual("12/01/2012", ((DateData)result.Model).DateFrom);
			Assert.AreEqual("23/07/2012 12:59:13", ((DateData)result.Model).DateTo);
			Assert.AreEqual("Hello from controller", ((DateData)result.Model).TextArea);
		}

		[Test]
		public void Index_Should_Return_ViewBag_Message()
		{	
			// No properties are stubbed; only the ViewBag message is checked.
			var mockDateData = new Mock<IDateData>();
			var controller = new HomeController(mockDateData.Object);
			controller.Index();
			
			Assert.AreEqual(controller.ViewBag.Message.ToString(), "Date Calculations");
		}
		
		#endregion
	}
}
