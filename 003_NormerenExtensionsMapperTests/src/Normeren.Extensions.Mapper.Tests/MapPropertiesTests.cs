/*
 * Tests for MapProperties: it copies same-named properties into a new object, aliases map a
 * destination name to a source name, and triggers rewrite a value before it is assigned. The first
 * test uses the extension form and the second the Extensions001 static form.
 */
extern alias Extensions001;

namespace Normeren.Extensions.Mapper.Tests
{
    using System;
    using System.Collections.Generic;

    using Microsoft.VisualStudio.TestTools.UnitTesting;

    [TestClass]
    public class MapPropertiesTests
    {
        [TestMethod]
        public void MapProperties_With_Alias_And_Triggers()
        {
            var src = new TestClass { MyString = null, MyInt = 42, MyInt2 = 24 };
            var aliases = new Dictionary<string, string> { { "SpecialName", "MyInt2" } };

            // The string trigger turns the null MyString into "empty", and the alias fills
            // SpecialName from MyInt2.
            var typed = src.MapProperties<TestClassDTO>(new Dictionary<Type, Func<object, object>> { { typeof(string), s => s ?? "empty" } }, aliases);
            Assert.AreEqual("empty", typed.MyString);
            Assert.AreEqual(42, typed.MyInt);
            Assert.AreEqual(24, typed.SpecialName);

            // The name trigger is keyed by the source name MyInt2, yet its result, 24 + 1000,
            // lands in the aliased SpecialName.
            var named = src.MapProperties<TestClassDTO>(new Dictionary<string, Func<object, object>> { { "MyInt2", i => (int)i + 1000 } }, aliases);
            Assert.AreEqual(42, named.MyInt);
            Assert.AreEqual(1024, named.SpecialName);
        }

        [TestMethod]
        public void MapProperties_001_With_Type_And_Property_Name_Triggers()
        {
            var src = new TestClass { MyString = null, MyInt = 42, MyNullableInt = 7 };

            var typed = Extensions001::Normeren.Extensions.Mapper.MapProperties<TestClassDTO>(src, typeof(string), s => s ?? "empty");
            Assert.AreEqual("empty", typed.MyString);
            Assert.AreEqual(42, typed.MyInt);
            Assert.AreEqual(7, typed.MyNullableInt);

            // With no string trigger the null MyString stays null, and only MyInt is doubled, from
            // 42 to 84.
            var named = Extensions001::Normeren.Extensions.Mapper.MapProperties<TestClassDTO>(src, new Dictionary<string, Func<object, object>> { { "MyInt", i => (int)i * 2 } });
            Assert.AreEqual(84, named.MyInt);
            Assert.IsNull(named.MyString);
        }
    }
}
