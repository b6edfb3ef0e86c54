/*
 * Plain test types: a source class with nullable values, an indexer and a Child of its own type; a
 * DTO with three int members (SpecialName, ChildMyInt, CMyInt) that the source has no same-named
 * property for; and two classes built only through an internal int constructor.
 */
using System;

namespace Normeren.Extensions.Mapping.Tests
{
    public class TestClass
    {
        private int _x;
        /// <summary>
        /// The index is ignored, so every index shares _x: setting [3] to 5 makes [0] return 5.
        /// </summary>
        public int this[int index] { get { return _x; } set { _x = value; } }
        public string MyString { get; set; }
        public int MyInt { get; set; }
        public int MyInt2 { get; set; }
        public int? MyNullableInt { get; set; }
        public DateTime? MyDate { get; set; }
        public TestClass Child { get; set; }
    }
    public class TestClassDTO
    {
        public string MyString { get; set; }
        public int MyInt { get; set; }
        public int? MyNullableInt { get; set; }
        public DateTime? MyDate { get; set; }
        public int SpecialName { get; set; }
        public int ChildMyInt { get; set; }
        public int CMyInt { get; set; }
    }    
    public class ClassWithNoDefaultConstructorX
    {
        /// <summary>
        /// No parameterless constructor exists, so creating an instance needs an int and internal
        /// access.
        /// </summary>
        internal ClassWithNoDefaultConstructorX(int x)
        {
            X = x;
        }

        public int X { get; set; }
    }
    public class ClassWithNoDefaultConstructorY
    {
        internal ClassWithNoDefaultConstructorY(int y)
        {
            Y = y;
        }

        public int Y { get; set; }
    }
}
