/*
 * Plain model types for the mapper tests. TestClass and TestClassDTO share MyString, MyInt,
 * MyNullableInt and MyDate. MyInt2 and the indexer exist only on TestClass, and SpecialName only
 * on the DTO, so each side has members with no counterpart on the other. The last two classes have
 * only an internal one-int constructor and no parameterless one.
 */
using System;

namespace Normeren.Extensions.Mapper.Tests
{
    public class TestClass
    {
        private int _x = 0;

        private string _myString;

        public string MyString { get => _myString; set => _myString = value; }

        private int _myInt;

        public int MyInt { get => _myInt; set => _myInt = value; }

        private int _myInt2;

        public int MyInt2 { get => _myInt2; set => _myInt2 = value; }

        /// <summary>
        /// The index argument is ignored: every index reads and writes the same _x field.
        /// </summary>
        public int this[int index]
        {
            get => _x; set => _x = value;
        }

        private int? _myNullableInt;

        public int? MyNullableInt { get => _myNullableInt; set => _myNullableInt = value; }

        private DateTime? _myDate;

        public DateTime? MyDate { get => _myDate; set => _myDate = value; }
    }

    public class TestClassDTO
    {
        private string _myString;

        public string MyString { get => _myString; set => _myString = value; }

        private int _myInt;

        public int MyInt { get => _myInt; set => _myInt = value; }

        private int? _myNullableInt;

        public int? MyNullableInt { get => _myNullableInt; set => _myNullableInt = value; }

        private DateTime? _myDate;

        public DateTime? MyDate { get => _myDate; set => _myDate = value; }

        private int _specialName;

        public int SpecialName { get => _specialName; set => _specialName = value; }
    }

    /// <summary>
    /// It can be created only through the internal constructor, so code outside this assembly
    /// cannot create it with new.
    /// </summary>
    public class ClassWithNoDefaultConstructorX
    {
        internal ClassWithNoDefaultConstructorX(int x)
        {
            X = x;
        }

        private int _x;

        public int X { get => _x; set => _x = value; }
    }

    public class ClassWithNoDefaultConstructorY
    {
        internal ClassWithNoDefaultConstructorY(int y)
        {
            Y = y;
        }

        private int _y;

        public int Y { get => _y; set => _y = value; }
    }
}
