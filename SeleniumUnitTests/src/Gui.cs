/*
 * Drives Firefox through a page served from localhost under /TestApp and checks what its date
 * pickers, buttons and text fields show. NUnit calls SetupTest before each test, which gives it a
 * fresh browser and an empty error buffer, and TeardownTest after it, which closes the browser and
 * fails the test if the buffer holds any text. Each test loads the page anew, acts on elements
 * found by id or link text, then reads back text from the page or a field value through script.
 */
using System;
using System.Globalization;
using System.Text;
using OpenQA.Selenium;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.Support.UI;
using NUnit.Framework;

namespace SeleniumUnitTests
{
    [TestFixture]
    public class Gui
    {
        private IWebDriver driver;
        /// <summary>
        /// TeardownTest fails the test unless this is empty.
        /// </summary>
        private StringBuilder verificationErrors;
        private string baseURL;

        [SetUp]
        public void SetupTest()
        {

            driver = new FirefoxDriver();
            // Tests append "/TestApp" to this, so the page must be served from the local machine
            // on the default HTTP port.
            baseURL = "http://localhost";
            verificationErrors = new StringBuilder();
        }

        [TearDown]
        public void TeardownTest()
        {

            // Errors from Quit are swallowed so that a browser that has already closed cannot
            // throw here and stop the check below from running.
            try
            {
                driver.Quit();
            }
            catch (Exception)
            {

            }
            // NUnit runs teardown even after a test has failed, so this check runs after every
            // test.
            Assert.AreEqual("", verificationErrors.ToString());
        }

        [Test]
        public void CallLocalJavascriptMethod_Expect_269DaysDifference()
        {

            driver.Navigate().GoToUrl(baseURL + "/TestApp");
            driver.FindElement(By.Id("datepickerFrom")).Clear();
            // Clear above empties the field first, so the typed text becomes its whole value
            // rather than being added to any value already there.
            driver.FindElement(By.Id("datepickerFrom")).SendKeys("03/07/2012");
            driver.FindElement(By.Id("validate")).Click();
            var wait = new WebDriverWait(driver, TimeSpan.FromSeconds(2));
            Assert.AreEqual(driver.FindElement(By.Id("daysDifferent")).Text, "269");

        }

        [Test]
        public void SubmitButtonPostClickEvent_Expect_WellHodyPoster()
        {

            driver.Navigate().GoToUrl(baseURL + "/TestApp");
            driver.FindElement(By.Id("submit")).Click();
            var wait = new WebDriverWait(driver, TimeSpan.FromSeconds(2));
            Assert.AreEqual(driver.FindElement(By.Id("txtField")).Text, "Well howdy poster");

        }

        [Test]
        public void AjaxCallValidateResponse_Expect_WellHowdyHello()
        {

            driver.Navigate().GoToUrl(baseURL + "/TestApp");            
            // Clearing first makes "hello" the whole field value that the page answers to.
            driver.FindElement(By.Id("txtField")).Clear();
            driver.FindElement(By.Id("txtField")).SendKeys("hello");            
            var wait = new WebDriverWait(driver, TimeSpan.FromSeconds(2));
            // The answer to the last keystroke may come after SendKeys returns, so wait for it.
            wait.Until(d => d.FindElement(By.Id("results")).Text == "Well howdy hello!");
            // If the text never appears within two seconds, Until throws a timeout and this assert
            // is not reached.
            Assert.AreEqual("Well howdy hello!", driver.FindElement(By.Id("results")).Text);

        }

        [Test]
        public void VerifyFromDateControlPopulatedAfterClicking()
        {

            driver.Navigate().GoToUrl(baseURL + "/TestApp");
            driver.FindElement(By.Id("datepickerFrom")).Click();
            // Clicking the field opens the date picker, whose day cells are links; LinkText
            // matches the exact visible text, so only the day 11 is picked.
            driver.FindElement(By.LinkText("11")).Click();
            var wait = new WebDriverWait(driver, TimeSpan.FromSeconds(2));
            IJavaScriptExecutor js = driver as IJavaScriptExecutor;
            // The picked date is held in the field's value property, which is read through script;
            // datepickerFrom resolves to the element through its id, which the browser exposes as
            // a global name.
            String fromDate = js.ExecuteScript("return datepickerFrom.value").ToString();
            // The day sits between the slashes of mm/dd/yyyy.
            Assert.IsTrue(fromDate.Contains("/11/"), fromDate, String.Format("From date is: {0}", fromDate));

        }

        [Test]
        public void VerifyAbleToTypeIntoFromDateControl()
        {

            driver.Navigate().GoToUrl(baseURL + "/TestApp");
            driver.FindElement(By.Id("datepickerFrom")).Clear();
            driver.FindElement(By.Id("datepickerFrom")).SendKeys("08/11/2012");
            var wait = new WebDriverWait(driver, TimeSpan.FromSeconds(2));
            IJavaScriptExecutor js = driver as IJavaScriptExecutor;
            String fromDate = js.ExecuteScript("return datepickerFrom.value").ToString();
            // Parsed and written in the invariant culture, which reads and writes mm/dd/yyyy
            // whatever the machine's culture.
            Assert.AreEqual("08/11/2012 00:00:00", Convert.ToDateTime(fromDate, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));

        }

        [Test]
        public void VerifyToDateControlPopulatedAfterClicking()
        {

            driver.Navigate().GoToUrl(baseURL + "/TestApp");
            driver.FindElement(By.Id("datepickerTo")).Click();
            // Exact text matching means "2" picks day 2, not 12 or 22.
            driver.FindElement(By.LinkText("2")).Click();
            IJavaScriptExecutor js = driver as IJavaScriptExecutor;
            String toDate = js.ExecuteScript("return datepickerTo.value").ToString();
            // The day sits between the slashes of mm/dd/yyyy.
            Assert.IsTrue(toDate.Contains("/02/"), String.Format("To date is: {0}", toDate));

        }
    }
}
