/*
 * Checks HomeController.InfoPost with a form whose "txtField" holds "Bert". Each test clears the
 * shared FormCollection, sets the field and posts it. The asserts cover the view name, the model
 * type and the "response" ViewData entry.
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
	public class HomeControllerInfoParam
	{
		/// <summary>
		/// One form collection serves every test, because NUnit by default runs all tests of a
		/// fixture on a single instance.
		/// </summary>
		private FormCollection frmCol;
		
		public HomeControllerInfoParam()
		{
			frmCol = new FormCollection();
		}
				
		// Post to info with param 
		[Test]
		public void Info_Should_Return_Type_Of_IndexView()
		{	
			var mockDateData = new Mock<IDateData>();
			
			// Clearing first stops entries left by an earlier test from reaching this post.
			frmCol.Clear();
			frmCol.Set("txtField","Bert");

			var controller = new HomeController(mockDateData.Object);
			var result = controller.InfoPost(frmCol) as ViewResult;

			// The expected view name is a relative path to the Index view, not a bare "Index".
			Assert.AreEqual("../Home/Index", result.ViewName, "View name should have been {0}", "../Home/Index");
		}
		
		[Test]
		public void Info_Should_Return_IDatData_Model()
		{	
			var mockDateData = new DateData() ;
			
			frmCol.Clear();
			frmCol.Set("txtField","Bert");

			var controller = new HomeController(mockDateData);
			var result = controller.InfoPost(frmCol) as ViewResult;
			
			Assert.AreEqual(typeof(DateData), result.Model.GetType());
		}

		[Test]
		public void Info_Should_Return_ViewData_Response()
		{
			var testString ="Bert";
			var mockDateData = new Mock<IDateData>();
			var controller = new HomeController(mockDateData.Object);
			frmCol.Clear();
			frmCol.Set("txtField",testString);
			var result = controller.InfoPost(frmCol) as ViewResult;
			
			// With "Bert" the expected text is "Well howdy Bert poster".
			Assert.AreEqual(result.ViewData["response"].ToString(), "Well howdy "+testString+" poster");
		}
	}	
}
