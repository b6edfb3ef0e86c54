/*
 * Exercises a reflection-free-looking property mapper through its public surface. The mapper
 * copies values between objects with matching property names, either into a new instance or into
 * one the caller supplies. Options wrap a source before the final Map call, by nesting static
 * Mapper.With… calls or by chaining them on Mapper.ForGroup for a sequence. The options are type
 * triggers, property-name triggers, aliases, exclusions (including a leading wildcard), alias
 * triggers and flattening of a child object's properties. Separate tests map DataTable rows to
 * objects through extension methods, using the two-row table that CreateTable rebuilds for each
 * test.
 */
namespace Normeren.Extensions.Mapping.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using Microsoft.VisualStudio.TestTools.UnitTesting;

    [TestClass]
    public class Tests
    {
        /// <summary>
        /// MSTest assigns this context to the instance before each test method runs; none of the
        /// tests shown read it.
        /// </summary>
        public TestContext TestContext { get; set; }

        [TestMethod]
        public void Copy_Default_Constructor()
        {
            var src = new TestClass { MyDate = DateTime.Parse("1/1/2001"), MyInt = 42, MyInt2 = 24, MyNullableInt = 99, MyString = "test" };
            // With only a type argument, Map creates a new TestClassDTO and copies same-named
            // properties; the assertions require 1/1/2001, 42, 99 and "test" to arrive unchanged.
            var dest = Mapper.Map<TestClassDTO>(src);

            Assert.AreEqual(src.MyDate, dest.MyDate);
            Assert.AreEqual(src.MyInt, dest.MyInt);
            Assert.AreEqual(src.MyNullableInt, dest.MyNullableInt);
            Assert.AreEqual(src.MyString, dest.MyString);
        }

        [TestMethod]
        public void Copy_Parameter_Constructor()
        {
            // ClassWithNoDefaultConstructorX needs a constructor argument, so the test builds the
            // destination itself (X = 7) and passes it to Map instead of letting the mapper create
            // one.
            var src = new ClassWithNoDefaultConstructorX(5);
            var dest = new ClassWithNoDefaultConstructorX(7);
            // The returned object is assigned back to dest, and its X must then hold the source's
            // 5 rather than 7.
            dest = Mapper.Map<ClassWithNoDefaultConstructorX>(src, dest);
            Assert.AreEqual(src.X, dest.X);
        }

        [TestMethod]
        public void Copy_And_Transform_Default_Constructor_Singe_Type_Data_Trigger()
        {
            var src = new TestClass { MyDate = DateTime.Parse("1/1/2001"), MyInt = 42, MyInt2 = 24 };
            // WithTypeTrigger returns something Map can be called on, and the function runs on
            // string-typed values; MyString was never set, so its null becomes "" in the DTO.
            var dest =
                Mapper.WithTypeTrigger(src, typeof(string), (s => s ?? string.Empty)).Map<TestClassDTO>();

            Assert.AreEqual(src.MyDate, dest.MyDate);
            Assert.AreEqual(src.MyInt, dest.MyInt);
            Assert.AreEqual(dest.MyNullableInt, dest.MyNullableInt);
            Assert.AreEqual(dest.MyString, "");
        }

        [TestMethod]
        public void Copy_And_Transform_Default_Constructor_Multiple_Type_Triggers()
        {
            var src = new TestClass { MyDate = DateTime.Parse("1/1/2001"), MyInt = 42, MyInt2 = 24 };
            // Nesting passes the inner result (with the string trigger) into the outer call, which
            // adds an int? trigger, so both transforms apply in the single Map call: the unset
            // MyNullableInt becomes 0 and MyString becomes "".
            var dest =
                Mapper.WithTypeTrigger(
                    Mapper.WithTypeTrigger(src, typeof(string), (s => s ?? string.Empty)), typeof(int?), (i => i ?? 0))
                    .Map<TestClassDTO>();

            Assert.AreEqual(src.MyDate, dest.MyDate);
            Assert.AreEqual(src.MyInt, dest.MyInt);
            Assert.AreEqual(dest.MyNullableInt, 0);
            Assert.AreEqual(dest.MyString, "");
        }

        [TestMethod]
        public void Copy_And_Transform_Default_Constructor_Multiple_Type_Triggers_With_Exclusions()
        {
            var src = new TestClass { MyDate = DateTime.Parse("1/1/2001"), MyInt = 42, MyInt2 = 24 };
            // The exclusion wraps both triggers; MyDate is skipped, so dest keeps its own default,
            // which the assertion requires to differ from 1/1/2001, while the triggers still apply
            // to the other properties.
            var dest =
                Mapper.WithExclusion(
                    Mapper.WithTypeTrigger(
                        Mapper.WithTypeTrigger(src, typeof(string), (s => s ?? string.Empty)), typeof(int?), (i => i ?? 0)), 
                    "MyDate").Map<TestClassDTO>();

            Assert.AreNotEqual(src.MyDate, dest.MyDate);
            Assert.AreEqual(src.MyInt, dest.MyInt);
            Assert.AreEqual(dest.MyNullableInt, 0);
            Assert.AreEqual(dest.MyString, "");
        }

        [TestMethod]
        public void Copy_And_Transform_Default_Constructor_On_Trigger_Property_Names()
        {
            var src = new TestClass { MyDate = DateTime.Parse("1/1/2001"), MyInt = 42, MyInt2 = 24 };
            // Property-name triggers are keyed by the source property name. MyInt 42 is above 10
            // and so is capped to 10. The MyDate trigger only replaces a null, and the source date
            // is set, so the date still arrives.
            var dest =
                Mapper.WithPropertyNameTrigger(
                    Mapper.WithPropertyNameTrigger(src, "MyDate", x => x ?? DateTime.Now), "MyInt", (x => (int)x > 10 ? 10 : x)).
                    Map<TestClassDTO>();

            Assert.IsTrue(dest.MyDate.HasValue);
            Assert.AreEqual(dest.MyInt, 10);
        }

        [TestMethod]
        public void Copy_And_Transform_Parameter_Constructor_On_Trigger_Property_Names()
        {
            var src = new ClassWithNoDefaultConstructorX(5);
            var dest = new ClassWithNoDefaultConstructorX(7);

            // The value returned by Map is discarded and the assertion reads dest, so the mapper
            // must write into the supplied instance: 5 * 5 = 25 replaces the 7.
            Mapper.WithPropertyNameTrigger(src, "X", (x => (int)x * (int)x)).Map<ClassWithNoDefaultConstructorX>(dest);
            Assert.AreEqual(dest.X, 25);
        }

        [TestMethod]
        public void Copy_Default_Constructor_With_Alias()
        {
            var src = new TestClass { MyDate = DateTime.Parse("1/1/2001"), MyInt = 42, MyInt2 = 24 };
            // WithAlias takes the destination name first and the source name second, so
            // SpecialName on the DTO receives MyInt2's 24.
            var dest = Mapper.WithAlias(src, "SpecialName", "MyInt2").Map<TestClassDTO>();
            Assert.AreEqual(dest.SpecialName, src.MyInt2);
        }

        [TestMethod]
        public void Copy_Parameter_Constructor_With_Alias()
        {
            var src = new ClassWithNoDefaultConstructorX(100);
            var dest = new ClassWithNoDefaultConstructorY(200);
            // The alias works across two unrelated types: Y on the destination is filled from X on
            // the source, so 100 overwrites 200.
            Mapper.WithAlias(src, "Y", "X").Map<ClassWithNoDefaultConstructorY>(dest);
            Assert.AreEqual(dest.Y, src.X);
        }

        [TestMethod]
        public void Copy_And_Transform_Parameter_Constructor_On_Trigger_Property_Names_With_Alias()
        {
            var src = new ClassWithNoDefaultConstructorX(5);
            var dest = new ClassWithNoDefaultConstructorY(7);

            // The trigger is registered under the source name X, yet it still applies when the
            // value travels through the alias into Y: 5 becomes 25.
            Mapper.WithPropertyNameTrigger(Mapper.WithAlias(src, "Y", "X"), "X", (x => (int)x * (int)x)).
                Map<ClassWithNoDefaultConstructorY>(dest);
            Assert.AreEqual(dest.Y, 25);
        }

        [TestMethod]
        public void Copy_And_Transform_Parameter_Constructor_On_Trigger_Property_Names_With_Alias_And_Exclusion()
        {
            var src = new ClassWithNoDefaultConstructorX(5);
            var dest = new ClassWithNoDefaultConstructorY(7);

            // Same trigger and alias as above, but X is also excluded. The trigger is the
            // innermost wrapper, then the exclusion, then the alias. The assertion requires Y not
            // to be 25, so excluding the source name stops the value even though the alias names
            // it.
            Mapper.WithAlias(
                Mapper.WithExclusion(Mapper.WithPropertyNameTrigger(src, "X", (x => (int)x * (int)x)), "X"), "Y", "X").
                Map<ClassWithNoDefaultConstructorY>(dest);
            Assert.AreNotEqual(dest.Y, 25);
        }

        [TestMethod]
        public void Copy_With_Exclusions_Only_Default_Constructor()
        {
            var src = new TestClass();
            var dest = new TestClass();
            src.MyInt = 1;
            src.MyInt2 = 2;

            // Map called with an instance and no type argument fills that instance; MyInt is
            // excluded, so dest keeps 0 while MyInt2 receives 2.
            Mapper.WithExclusion(src, "MyInt").Map(dest);

            Assert.AreNotEqual(src.MyInt, dest.MyInt);
            Assert.AreEqual(src.MyInt2, dest.MyInt2);
        }

        [TestMethod]
        public void Copy_With_Exclusions_Only_Default_Constructor_With_Ending_Wildcard()
        {
            var src = new TestClass();
            var dest = new TestClass();
            src.MyInt = 1;
            src.MyInt2 = 2;
            src.MyString = "Test";

            // A leading * matches the end of a property name: "*Int2" matches MyInt2, so only
            // MyInt2 keeps its default and MyInt copies 1.
            Mapper.WithExclusion(src, "*Int2").Map(dest);

            Assert.AreEqual(src.MyInt, dest.MyInt);
            Assert.AreNotEqual(src.MyInt2, dest.MyInt2);

            var dest2 = new TestClass();
            // "*Int" excludes MyInt but not MyInt2, whose name ends in "2". This shows the pattern
            // is compared against the end of the name rather than tested as a substring.
            Mapper.WithExclusion(src, "*Int").Map(dest2);

            Assert.AreNotEqual(src.MyInt, dest2.MyInt);
            Assert.AreEqual(src.MyInt2, dest2.MyInt2);
        }

        [TestMethod]
        public void Map_From_DataTable_With_Alias()
        {
            // CreateTable gives row 0 = ("HelloWorld", 42, DBNull) and row 1 = ("AAA", 100, 17)
            // for columns MYSTRING, MyInt, MyInt2.
            var table = this.CreateTable();
            // MapToObjectList creates one TestClass per row, in row order. The alias pairs
            // property MyString with column MYSTRING, while MyInt and MyInt2 match by name. Row
            // 0's DBNull in MyInt2 must come out as 0.
            var objectList = table.MapToObjectList<TestClass>(new Aliases { { "MyString", "MYSTRING" } });
            Assert.IsTrue(objectList.ElementAt(0).MyString == "HelloWorld");
            Assert.IsTrue(objectList.ElementAt(0).MyInt == 42);
            Assert.IsTrue(objectList.ElementAt(0).MyInt2 == 0);
            Assert.IsTrue(objectList.ElementAt(1).MyString == "AAA");
            Assert.IsTrue(objectList.ElementAt(1).MyInt == 100);
            Assert.IsTrue(objectList.ElementAt(1).MyInt2 == 17);

            // Exclusions here name the column MYSTRING rather than the property MyString, plus
            // MyInt. Both end at their defaults (null and 0), while MyInt2 still receives 17.
            var excludedList = table.MapToObjectList<TestClass>(new Aliases { { "MyString", "MYSTRING" } }, new Exclusions { "MYSTRING", "MyInt" });
            Assert.IsNull(excludedList.ElementAt(1).MyString);
            Assert.AreEqual(0, excludedList.ElementAt(1).MyInt);
            Assert.AreEqual(17, excludedList.ElementAt(1).MyInt2);
        }

        [TestMethod]
        public void Map_From_DataTable_With_Alias_And_DataTrigger()
        {
            var table = this.CreateTable();
            // The int type trigger runs on every int cell: 42 becomes 1042, 100 becomes 1100 and
            // 17 becomes 1017. Row 0's null MyInt2 must stay 0, not 1000.
            var objectList =
                table.MapToObjectList<TestClass>(
                    new DataTypeTriggers { { typeof(int), (i => (int)i + 1000) } },
                    new Aliases { { "MyString", "MYSTRING" } });
            Assert.IsTrue(objectList.ElementAt(0).MyString == "HelloWorld");
            Assert.IsTrue(objectList.ElementAt(0).MyInt == 1042);
            Assert.IsTrue(objectList.ElementAt(0).MyInt2 == 0);
            Assert.IsTrue(objectList.ElementAt(1).MyString == "AAA");
            Assert.IsTrue(objectList.ElementAt(1).MyInt == 1100);
            Assert.IsTrue(objectList.ElementAt(1).MyInt2 == 1017);
        }

        [TestMethod]
        public void Map_From_DataTable_With_Alias_And_PropertyTrigger()
        {
            var table = this.CreateTable();
            // The string trigger is keyed by the column name MYSTRING, not the aliased property
            // name: "HelloWorld" becomes "HelloWorld!!!". MyInt2 goes from 17 to 1017, the DBNull
            // row stays 0, and MyInt has no trigger, so it copies as 42 and 100.
            var objectList =
                table.MapToObjectList<TestClass>(
                    new PropertyNameTriggers { { "MYSTRING", s => (string)s + "!!!" }, { "MyInt2", i => (int)i + 1000 } },
                    new Aliases { { "MyString", "MYSTRING" } });
            Assert.IsTrue(objectList.ElementAt(0).MyString == "HelloWorld!!!");
            Assert.IsTrue(objectList.ElementAt(0).MyInt == 42);
            Assert.IsTrue(objectList.ElementAt(0).MyInt2 == 0);
            Assert.IsTrue(objectList.ElementAt(1).MyString == "AAA!!!");
            Assert.IsTrue(objectList.ElementAt(1).MyInt == 100);
            Assert.IsTrue(objectList.ElementAt(1).MyInt2 == 1017);
        }
        
        [TestMethod]
        public void Map_Enumeration_To_Enumeration()
        {
            var srcList = new List<TestClass>()
                              {
                                  new TestClass() { MyInt = 1, MyInt2 = 2, MyString = "Hello" },
                                  new TestClass() { MyInt = 3, MyInt2 = 4, MyString = "Goodbye" }
                              };
            // ForGroup wraps the list, and Map returns one DTO per element in source order, so
            // destList[1] must match the second source item (3, "Goodbye").
            var destList = Mapper.ForGroup(srcList).Map<TestClassDTO>().ToList();
            Assert.IsTrue(destList[1].MyInt == srcList[1].MyInt && destList[1].MyString == srcList[1].MyString);
        }

        [TestMethod]
        public void Map_Enumeration_To_Enumeration_With_PropertyTriggers_Alias_And_Exclusions()
        {
            var srcList = new List<TestClass>()
                              {
                                  new TestClass() { MyInt = 1, MyInt2 = 2, MyString = "Hello", MyDate = DateTime.Now},
                                  new TestClass() { MyInt = 3, MyInt2 = 4, MyString = "Goodbye", MyDate = DateTime.Now }
                              };
            // Chained options apply to every element. MyInt becomes 3 + 1000 = 1003. SpecialName
            // receives MyInt2's 4. MyDate is excluded, so the DTO's date has no value.
            var destList =
                Mapper.ForGroup(srcList).WithPropertyNameTrigger("MyInt", (i => (int)i + 1000)).WithAlias(
                    "SpecialName", "MyInt2").WithExclusion("MyDate").Map<TestClassDTO>().ToList();
            Assert.IsTrue(
                destList[1].MyInt == 1003 && destList[1].MyString == srcList[1].MyString
                && destList[1].SpecialName == srcList[1].MyInt2 && !destList[1].MyDate.HasValue);
        }

        [TestMethod]
        public void Map_Enumeration_To_Enumeration_With_DataTriggers_Alias_And_Exclusions()
        {
            var srcList = new List<TestClass>()
                              {
                                  new TestClass() { MyInt = 1, MyInt2 = 2, MyString = "Hello", MyDate = DateTime.Now},
                                  new TestClass() { MyInt = 3, MyInt2 = 4, MyString = "Goodbye", MyDate = DateTime.Now }
                              };
            // The int type trigger hits both MyInt (3 becomes 7003) and the aliased MyInt2 (4
            // becomes 7004), so type triggers also apply to values routed through an alias.
            var destList =
                Mapper.ForGroup(srcList).WithTypeTrigger(typeof(int), (i => (int)i + 7000)).WithAlias("SpecialName", "MyInt2").
                    WithExclusion("MyDate").Map<TestClassDTO>().ToList();
            Assert.IsTrue(
                destList[1].MyInt == 7003 && destList[1].SpecialName == 7004
                && destList[1].MyString == srcList[1].MyString && !destList[1].MyDate.HasValue);
        }

        [TestMethod]
        public void Map_Group_With_Triggers_Alias_And_Exclusions()
        {
            var srcList = new List<TestClass>()
                              {
                                  new TestClass() { MyInt = 1, MyInt2 = 2, MyString = "Hello", MyDate = DateTime.Now },
                                  new TestClass() { MyInt = 3, MyInt2 = 4, MyString = "Goodbye", MyDate = DateTime.Now }
                              };
            // MapGroup takes triggers, aliases and exclusions as three collections in one call:
            // MyInt 1 becomes 1001, MyInt 3 becomes 1003, SpecialName gets 4 and MyDate is left
            // empty.
            var destList =
                srcList.MapGroup<TestClassDTO>(
                    new PropertyNameTriggers { { "MyInt", i => (int)i + 1000 } },
                    new Aliases { { "SpecialName", "MyInt2" } },
                    new Exclusions { "MyDate" }).ToList();
            Assert.AreEqual(1001, destList[0].MyInt);
            Assert.AreEqual(1003, destList[1].MyInt);
            Assert.AreEqual(4, destList[1].SpecialName);
            Assert.AreEqual("Goodbye", destList[1].MyString);
            Assert.IsFalse(destList[1].MyDate.HasValue);

            // The data-type overload is given null for aliases and exclusions, and the mapping
            // must still run: MyDate is copied this time (HasValue true), and ints get 7000 added.
            var typedList = srcList.MapGroup<TestClassDTO>(new DataTypeTriggers { { typeof(int), i => (int)i + 7000 } }, null, null).ToList();
            Assert.AreEqual(7001, typedList[0].MyInt);
            Assert.AreEqual(7003, typedList[1].MyInt);
            Assert.IsTrue(typedList[1].MyDate.HasValue);
        }

        [TestMethod]
        public void Copy_With_Alias_Using_Lambda()
        {
            var src = new TestClass { MyDate = DateTime.Parse("1/1/2001"), MyInt = 42, MyInt2 = 24 };
            // The generic arguments are destination then source, and the lambdas select properties
            // instead of naming them in strings; SpecialName must receive 24.
            var dest =
                Mapper.WithAlias<TestClassDTO, TestClass>(src, d => d.SpecialName, s => s.MyInt2).Map<TestClassDTO>();
            Assert.AreEqual(dest.SpecialName, src.MyInt2);
        }

        [TestMethod]
        public void Copy_With_Exclusion_Using_Lambda()
        {
            var src = new TestClass { MyDate = DateTime.Parse("1/1/2001"), MyInt = 42, MyInt2 = 24 };
            // The exclusion is given as a lambda over the source type; MyInt keeps the DTO default
            // instead of 42.
            var dest =
                Mapper.WithExclusion<TestClass>(src, t => t.MyInt).Map<TestClassDTO>();
            Assert.AreNotEqual(dest.MyInt, src.MyInt);
        }

        [TestMethod]
        public void Map_Enumeration_To_Enumeration_With_PropertyTriggers_Alias_And_Exclusions_Using_Lambda_In_Alias_And_Exclusion()
        {
            var srcList = new List<TestClass>()
                              {
                                  new TestClass() { MyInt = 1, MyInt2 = 2, MyString = "Hello", MyDate = DateTime.Now },
                                  new TestClass()
                                      {
                                          MyInt = 3, 
                                          MyInt2 = 4, 
                                          MyString = "Goodbye", 
                                          MyDate = DateTime.Now 
                                      }
                              };
            // The alias stays string-based while the exclusion uses a lambda over TestClass; the
            // expected results match the string form: 1003, 4 and no date.
            var destList =
                Mapper.ForGroup(srcList).WithPropertyNameTrigger("MyInt", (i => (int)i + 1000)).WithAlias(
                    "SpecialName", "MyInt2").WithExclusion<TestClass>(t => t.MyDate).Map<TestClassDTO>().
                    ToList();
            Assert.IsTrue(
                destList[1].MyInt == 1003 && destList[1].MyString == srcList[1].MyString
                && destList[1].SpecialName == srcList[1].MyInt2 && !destList[1].MyDate.HasValue);
        }

        [TestMethod]
        public void Map_Enumeration_To_Enumeration_With_PropertyTriggers_Alias_And_Exclusions_Using_Lambda_In_Alias()
        {
            var srcList = new List<TestClass>()
                              {
                                  new TestClass() { MyInt = 1, MyInt2 = 2, MyString = "Hello", MyDate = DateTime.Now },
                                  new TestClass()
                                      {
                                          MyInt = 3, 
                                          MyInt2 = 4, 
                                          MyString = "Goodbye", 
                                          MyDate = DateTime.Now 
                                      }
                              };
            // Alias and exclusion here are both plain strings, and the asserted values are the
            // same as in the lambda-exclusion case above.
            var destList =
                Mapper.ForGroup(srcList).WithPropertyNameTrigger("MyInt", (i => (int)i + 1000)).WithAlias(
                    "SpecialName", "MyInt2").WithExclusion("MyDate").Map<TestClassDTO>().
                    ToList();
            Assert.IsTrue(
                destList[1].MyInt == 1003 && destList[1].MyString == srcList[1].MyString
                && destList[1].SpecialName == srcList[1].MyInt2 && !destList[1].MyDate.HasValue);
        }

        [TestMethod]
        public void Copy_With_Alias_And_PropertyNameTrigger_Using_Lambda()
        {
            var myDate = DateTime.Parse("1/1/2001");
            var src = new TestClass { MyDate = myDate, MyInt = 42, MyInt2 = 24 };
            // The alias is added first by lambda, and the trigger wraps it, keyed by the source
            // property MyInt2. The transformed value lands in the aliased target: 24 + 1000 = 1024
            // in SpecialName.
            var dest =
                Mapper.WithPropertyNameTrigger<TestClass>(
                    Mapper.WithAlias<TestClassDTO, TestClass>(src, t => t.SpecialName, t => t.MyInt2), t => t.MyInt2, o => (int)o + 1000)
                    .Map<TestClassDTO>();
            Assert.AreEqual(dest.SpecialName, 1024);
        }

        [TestMethod]
        public void Copy_And_Flatten()
        {
            var src = new TestClass
                          {
                              MyDate = DateTime.Parse("1/1/2001"),
                              MyInt = 42,
                              MyInt2 = 24,
                              Child = new TestClass {MyInt = 100}
                          };
            // Flatten exposes Child's properties on the source under names prefixed with "Child",
            // so Child.MyInt (100) lands in the DTO's ChildMyInt.
            var dest =
                Mapper.Flatten(src, "Child").Map<TestClassDTO>();
            Assert.AreEqual(dest.ChildMyInt, src.Child.MyInt);
        }

        [TestMethod]
        public void Copy_And_Flatten_With_Expression()
        {
            var src = new TestClass
            {
                MyDate = DateTime.Parse("1/1/2001"),
                MyInt = 42,
                MyInt2 = 24,
                Child = new TestClass { MyInt = 100 }
            };
            // The lambda picks the Child property instead of a string, and the default prefix is
            // the same, so ChildMyInt again receives 100.
            var dest =
                Mapper.Flatten<TestClass>(src, t => t.Child).Map<TestClassDTO>();
            Assert.AreEqual(dest.ChildMyInt, src.Child.MyInt);
        }

        [TestMethod]
        public void Copy_And_Flatten_With_Alt_Prefix()
        {
            var src = new TestClass
            {
                MyDate = DateTime.Parse("1/1/2001"),
                MyInt = 42,
                MyInt2 = 24,
                Child = new TestClass { MyInt = 100 }
            };
            // The third argument replaces the prefix, so Child.MyInt arrives in CMyInt instead of
            // ChildMyInt.
            var dest =
                Mapper.Flatten(src, "Child", "C").Map<TestClassDTO>();
            Assert.AreEqual(dest.CMyInt, src.Child.MyInt);
        }

        [TestMethod]
        public void Copy_And_Flatten_With_Alt_Prefix_Using_Expression()
        {
            var src = new TestClass
            {
                MyDate = DateTime.Parse("1/1/2001"),
                MyInt = 42,
                MyInt2 = 24,
                Child = new TestClass { MyInt = 100 }
            };
            var dest =
                Mapper.Flatten<TestClass>(src, t => t.Child, "C").Map<TestClassDTO>();
            Assert.AreEqual(dest.CMyInt, src.Child.MyInt);
        }

        [TestMethod]
        public void Copy_And_Flatten_With_Exclusion()
        {
            var src = new TestClass
            {
                MyDate = DateTime.Parse("1/1/2001"),
                MyInt = 42,
                MyInt2 = 24,
                Child = new TestClass { MyInt = 100 }
            };
            // The prefix is passed explicitly as "Child", and the list names flattened properties
            // to skip. "ChildMyInt" is listed, so the DTO keeps its default instead of 100.
            var dest =
                Mapper.Flatten(src, "Child", "Child", new List<string>{ "ChildMyInt" }).Map<TestClassDTO>();
            Assert.AreNotEqual(dest.ChildMyInt, src.Child.MyInt);
        }

        [TestMethod]
        public void Copy_And_Flatten_With_Exclusion_Using_Expression()
        {
            var src = new TestClass
            {
                MyDate = DateTime.Parse("1/1/2001"),
                MyInt = 42,
                MyInt2 = 24,
                Child = new TestClass { MyInt = 100 }
            };
            // Expression form of the flatten-with-exclusion case; the excluded name is still the
            // prefixed "ChildMyInt".
            var dest =
                Mapper.Flatten<TestClass>(src, c => c.Child, "Child", new List<string> { "ChildMyInt" }).Map<TestClassDTO>();
            Assert.AreNotEqual(dest.ChildMyInt, src.Child.MyInt);
        }

        [TestMethod]
        public void Copy_And_Flatten_Enumeration()
        {
            var src = new List<TestClass>
                          {
                              new TestClass
                                  {
                                      MyDate = DateTime.Parse("1/1/2001"),
                                      MyInt = 42,
                                      MyInt2 = 24,
                                      Child = new TestClass { MyInt = 100 }
                                  }
                          };
            // On a group, Flatten applies to each element; the list has one item, so First() is
            // its DTO, and ChildMyInt must be 100.
            var dest =
                Mapper.ForGroup(src).Flatten("Child").Map<TestClassDTO>();
            Assert.AreEqual(dest.First().ChildMyInt, src[0].Child.MyInt);
        }

        [TestMethod]
        public void Copy_And_Flatten_Enumeration_Using_Expression()
        {
            var src = new List<TestClass>
                          {
                              new TestClass
                                  {
                                      MyDate = DateTime.Parse("1/1/2001"),
                                      MyInt = 42,
                                      MyInt2 = 24,
                                      Child = new TestClass { MyInt = 100 }
                                  }
                          };
            // Same as the group case above, with the child chosen by lambda.
            var dest =
                Mapper.ForGroup(src).Flatten<TestClass>(t => t.Child).Map<TestClassDTO>();
            Assert.AreEqual(dest.First().ChildMyInt, src[0].Child.MyInt);
        }

        [TestMethod]
        public void Copy_And_Flatten_With_Alt_Prefix_Enumeration()
        {
            var src = new List<TestClass>
                          {
                              new TestClass
                                  {
                                      MyDate = DateTime.Parse("1/1/2001"),
                                      MyInt = 42,
                                      MyInt2 = 24,
                                      Child = new TestClass { MyInt = 100 }
                                  }
                          };
            // Group flatten with prefix "C"; the single result must carry 100 in CMyInt.
            var dest =
                Mapper.ForGroup(src).Flatten("Child", "C").Map<TestClassDTO>();
            Assert.AreEqual(dest.First().CMyInt, src[0].Child.MyInt);
        }

        [TestMethod]
        public void Copy_And_Flatten_With_Alt_Prefix_Enumeration_Using_Expression()
        {
            var src = new List<TestClass>
                          {
                              new TestClass
                                  {
                                      MyDate = DateTime.Parse("1/1/2001"),
                                      MyInt = 42,
                                      MyInt2 = 24,
                                      Child = new TestClass { MyInt = 100 }
                                  }
                          };
            // Lambda-selected child with prefix "C" on a group, expected to fill CMyInt with 100.
            var dest =
                Mapper.ForGroup(src).Flatten<TestClass>(t => t.Child, "C").Map<TestClassDTO>();
            Assert.AreEqual(dest.First().CMyInt, src[0].Child.MyInt);
        }

        [TestMethod]
        public void Copy_And_Flatten_With_Exclusion_Enumeration()
        {
            var src = new List<TestClass>
                          {
                              new TestClass
                                  {
                                      MyDate = DateTime.Parse("1/1/2001"),
                                      MyInt = 42,
                                      MyInt2 = 24,
                                      Child = new TestClass { MyInt = 100 }
                                  }
                          };
            // Group flatten excluding the prefixed name "ChildMyInt", so the single DTO must not
            // receive 100.
            var dest =
                Mapper.ForGroup(src).Flatten("Child", "Child", new List<string> { "ChildMyInt" }).Map<TestClassDTO>();
            Assert.AreNotEqual(dest.First().ChildMyInt, src[0].Child.MyInt);
        }

        [TestMethod]
        public void Copy_And_Flatten_With_Exclusion_Enumeration_Using_Enumeration()
        {
            var src = new List<TestClass>
                          {
                              new TestClass
                                  {
                                      MyDate = DateTime.Parse("1/1/2001"),
                                      MyInt = 42,
                                      MyInt2 = 24,
                                      Child = new TestClass { MyInt = 100 }
                                  }
                          };
            // Lambda-selected child plus the same exclusion list; the expected outcome matches the
            // string form.
            var dest =
                Mapper.ForGroup(src).Flatten<TestClass>(t => t.Child, "Child", new List<string> { "ChildMyInt" }).Map<TestClassDTO>();
            Assert.AreNotEqual(dest.First().ChildMyInt, src[0].Child.MyInt);
        }

        [TestMethod]
        public void Map_Enumeration_To_Enumeration_With_PropertyTriggers_Alias_And_Exclusions_And_PropertyNameTrigger_Using_Lambda_In_Alias()
        {
            var srcList = new List<TestClass>()
                              {
                                  new TestClass() { MyInt = 1, MyInt2 = 2, MyString = "Hello", MyDate = DateTime.Now },
                                  new TestClass()
                                      {
                                          MyInt = 3,
                                          MyInt2 = 4,
                                          MyString = "Goodbye",
                                          MyDate = DateTime.Now 
                                      }
                              };
            // The property-name trigger is chosen by lambda on the group, while the alias and
            // exclusion stay strings; MyInt 3 becomes 1003.
            var destList =
                Mapper.ForGroup(srcList).WithPropertyNameTrigger<TestClass>(t => t.MyInt, (i => (int)i + 1000)).WithAlias(
                    "SpecialName", "MyInt2").WithExclusion("MyDate").Map<TestClassDTO>().
                    ToList();
            Assert.IsTrue(
                destList[1].MyInt == 1003 && destList[1].MyString == srcList[1].MyString
                && destList[1].SpecialName == srcList[1].MyInt2 && !destList[1].MyDate.HasValue);
        }

        [TestMethod]
        public void Copy_Parameter_Constructor_With_AliasTrigger()
        {
            var src = new ClassWithNoDefaultConstructorX(100);
            var dest = new ClassWithNoDefaultConstructorY(200);
            // WithAliasTrigger combines an alias and a transform in one step, destination name
            // first: X's 100 goes through the function and Y becomes 1100.
            Mapper.WithAliasTrigger(src, "Y", "X", (o => (int)o + 1000)).Map(dest);
            Assert.AreEqual(dest.Y, src.X + 1000);
        }

        [TestMethod]
        public void Copy_Parameter_Constructor_With_AliasTrigger_UsingLambda()
        {
            var src = new ClassWithNoDefaultConstructorX(100);
            var dest = new ClassWithNoDefaultConstructorY(200);
            // Lambda form with generic arguments destination then source; Y must again be 100 +
            // 1000 = 1100.
            Mapper.WithAliasTrigger<ClassWithNoDefaultConstructorY, ClassWithNoDefaultConstructorX>(src, d => d.Y, s => s.X, (o => (int)o + 1000)).Map(dest);
            Assert.AreEqual(dest.Y, src.X + 1000);
        }

        [TestMethod]
        public void Copy_Parameter_Constructor_With_AliasTrigger_Enumeration()
        {
            var src = new List<TestClass>()
                              {
                                  new TestClass() { MyInt = 1, MyInt2 = 2, MyString = "Hello", MyDate = DateTime.Now },
                                  new TestClass()
                                      {
                                          MyInt = 3,
                                          MyInt2 = 4,
                                          MyString = "Goodbye",
                                          MyDate = DateTime.Now
                                      }
                              };
            // Group form of the alias trigger: the second element's MyInt2 4 becomes SpecialName
            // 1004.
            var destList = Mapper.ForGroup(src).WithAliasTrigger("SpecialName", "MyInt2", (o => (int)o + 1000)).Map<TestClassDTO>().ToList();
            Assert.IsTrue(destList[1].SpecialName == src[1].MyInt2 + 1000);
        }

        [TestMethod]
        public void Copy_Parameter_Constructor_With_AliasTrigger_Enumeration_Using_Lambda()
        {
            var src = new List<TestClass>()
                              {
                                  new TestClass() { MyInt = 1, MyInt2 = 2, MyString = "Hello", MyDate = DateTime.Now },
                                  new TestClass()
                                      {
                                          MyInt = 3,
                                          MyInt2 = 4,
                                          MyString = "Goodbye",
                                          MyDate = DateTime.Now
                                      }
                              };
            // Lambda alias trigger on a group, expecting the same 1004 in the second DTO's
            // SpecialName.
            var destList = Mapper.ForGroup(src).WithAliasTrigger<TestClassDTO, TestClass>(d => d.SpecialName, s => s.MyInt2, (o => (int)o + 1000)).Map<TestClassDTO>().ToList();
            Assert.IsTrue(destList[1].SpecialName == src[1].MyInt2 + 1000);
        }

        #region Private Functions

        /// <summary>
        /// Builds a new table on each call, so a test cannot see rows changed by another. The
        /// column MYSTRING differs only in case from the property MyString, and the DataTable tests
        /// reach it through an alias or by its column name.
        /// </summary>
        private DataTable CreateTable()
        {
            var table = new DataTable();
            table.Columns.Add("MYSTRING", typeof(string));
            table.Columns.Add("MyInt", typeof(int));
            table.Columns.Add("MyInt2", typeof(int));
            var row = table.NewRow();
            row["MYSTRING"] = "HelloWorld";
            row["MyInt"] = 42;
            // DataRow stores a missing value as DBNull.Value; the DataTable tests require this
            // cell to map to 0 in TestClass.MyInt2.
            row["MyInt2"] = DBNull.Value;
            table.Rows.Add(row);
            row = table.NewRow();
            row["MYSTRING"] = "AAA";
            row["MyInt"] = 100;
            row["MyInt2"] = 17;
            table.Rows.Add(row);
            return table;
        }

        #endregion
    }
}
