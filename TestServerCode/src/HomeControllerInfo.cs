/*
 * Checks that HomeController.Info, given a fixed name, returns a JsonResult and sets
 * ViewBag.Message.
 */
using System;
using System.Web.Mvc;
using NUnit.Framework;
using TestMvcJQuery.Controllers;
using Moq;
using TestMvcJQuery.Interfaces;

namespace TestServerCode
{
	public class HomeControllerInfo
	{
				
		/// <summary>
		/// Holds the argument passed to Info; the constructor sets it to "Bert".
		/// </summary>
		private string _ActionParam;

		private string ActionParam {
			get {
				return _ActionParam;
			}
			set {
				_ActionParam = value;
			}
		}
		
		public HomeControllerInfo()
		{
			ActionParam = "Bert";
		}
		
		/* Tester for Info action */
		[Test]
		public void Info_Should_Return_Type_Of_Json()
		{	
			var mockDateData = new Mock<IDateData>();

			var controller = new HomeController(mockDateData.Object);
			var result = controller.Info(ActionParam);
			
			// Compares exact runtime types, so a subclass of JsonResult would not match.
			Assert.AreEqual(result.GetType(),typeof(JsonResult));
		}
		
		[Test]
		public void Info_Should_Return_ViewBag_Message()
		{	
			var mockDateData = new Mock<IDateData>();
			
			var controller = new HomeController(mockDateData.Object);
			controller.Info(ActionParam);
			
			Assert.AreEqual(controller.ViewBag.Message.ToString(), "Post to info action");
		}
	}
}
