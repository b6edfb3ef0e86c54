/*
 * Exercises the mapper's configuration calls on the TestClass-to-TestClassDTO pair. Each test
 * builds a source object and registers a rule on the mapper that MapperContext.GetMapper returns
 * for that pair. It then maps with MapTo and checks the resulting DTO with assertions. Every test
 * configures the same type pair, and the registration is always written before the MapTo call.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Linq.Expressions;
using System.Reflection.Emit;

namespace Normeren.Extensions.Mapper.Tests
{
    [TestClass]
    public class Tests
    {
        /// <summary>
        /// Backing field for TestContext, which the MSTest runner assigns before the tests run.
        /// </summary>
        private TestContext testContextInstance;

        public TestContext TestContext
        {
            get { return testContextInstance; }
            set { testContextInstance = value; }
        }

        [TestMethod]
        public void TestSetAllConverter()
        {
            var source = new TestClass
            {
                MyNullableInt = 60,
                MyString = null,
                MyInt = 21
            };

            // The lambda returns its argument unchanged unless it is null, in which case it
            // returns string.Empty.
            MapperContext.GetMapper<TestClass, TestClassDTO>()
                .SetAllConverter(s => s ?? string.Empty);

            var dto = source.MapTo<TestClassDTO>();

            Assert.AreEqual(source.MyString, dto.MyString);
            Assert.IsNull(dto.MyNullableInt);
            Assert.AreEqual(source.MyInt, dto.MyInt);
        }

        [TestMethod]
        public void TestSetDefaultValue()
        {
            var source = new TestClass
            {
                MyString = null,
                MyNullableInt = null,
                MyInt = 20,
                MyDate = null
            };

            // Defaults are registered for all four shared properties, and each call's result takes
            // the next; the source leaves three of those properties null.
            MapperContext.GetMapper<TestClass, TestClassDTO>()
                .SetDefaultValue(c => c.MyString, string.Empty)
                .SetDefaultValue(c => c.MyInt, 0)
                .SetDefaultValue(c => c.MyNullableInt, 50)
                .SetDefaultValue(c => c.MyDate, DateTime.Now);

            var dto = source.MapTo<TestClassDTO>();

            Assert.AreEqual(source.MyString, dto.MyString);
            Assert.AreEqual(source.MyInt, dto.MyInt);
            Assert.AreEqual(source.MyNullableInt, dto.MyNullableInt);
            Assert.AreEqual(source.MyDate, dto.MyDate);

            // The second half checks the overload that fills an existing DTO instead of creating
            // one, using the same source.
            var dto2 = new TestClassDTO();
            source.MapTo(dto2);

            Assert.AreEqual(source.MyString, dto2.MyString);
            Assert.AreEqual(source.MyInt, dto2.MyInt);
            Assert.AreEqual(source.MyNullableInt, dto2.MyNullableInt);
            Assert.AreEqual(source.MyDate, dto2.MyDate);
        }

        [TestMethod]
        public void TestConverterBeforeReplaceMap()
        {
            var source = new TestClass
            {
                MyString = null,
                MyNullableInt = 50,
                MyInt = 50,
                MyDate = DateTime.Now
            };

            // The value is cast to int before comparing: with MyNullableInt = 50, 50 > 10 so 10 is
            // returned, while MyInt has no converter and stays 50.
            MapperContext.GetMapper<TestClass, TestClassDTO>()
                .SetConverterBefore(c => c.MyNullableInt, v => (int)v > 10 ? 10 : v);

            var dto = source.MapTo<TestClassDTO>();

            Assert.AreEqual(10, dto.MyNullableInt);
            Assert.AreEqual(50, dto.MyInt);
        }

        [TestMethod]
        public void TestConcreteConverter()
        {
            var source = new TestClass
            {
                MyString = null,
                MyNullableInt = 50,
                MyInt = 50
            };

            // Squares the value: 50 * 50 = 2500, the number asserted below.
            MapperContext.GetMapper<TestClass, TestClassDTO>()
                .SetConverterBefore(c => c.MyInt, v => (int)v * (int)v);

            var dto = source.MapTo<TestClassDTO>();

            Assert.AreEqual(2500, dto.MyInt);
        }
    }
}
