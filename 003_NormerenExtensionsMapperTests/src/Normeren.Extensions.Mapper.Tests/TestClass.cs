using System;

namespace Normeren.Extensions.Mapper.Tests
{
    public class TestClass
    {
        private int _x = 0;

        private string a;

        public string MyString { get => a; set => a = value; }

        private int b;

        public int MyInt { get => b; set => b = value; }

        private int c;

        public int MyInt2 { get => c; set => c = value; }

        public int this[int index]
        {
            get => _x; set => _x = value;
        }

        private int? d;

        public int? MyNullableInt { get => d; set => d = value; }

        private DateTime? e;

        public DateTime? MyDate { get => e; set => e = value; }
    }

    public class TestClassDTO
    {
        private string f;

        public string MyString { get => f; set => f = value; }

        private int g;

        public int MyInt { get => g; set => g = value; }

        private int? h;

        public int? MyNullableInt { get => h; set => h = value; }

        private DateTime? j;

        public DateTime? MyDate { get => j; set => j = value; }

        private int k;

        public int SpecialName { get => k; set => k = value; }
    }

    public class ClassWithNoDefaultConstructorX
    {
        internal ClassWithNoDefaultConstructorX(int x)
        {
            X = x;
        }

        private int l;

        public int X { get => l; set => l = value; }
    }

    public class ClassWithNoDefaultConstructorY
    {
        internal ClassWithNoDefaultConstructorY(int y)
        {
            Y = y;
        }

        private int m;

        public int Y { get => m; set => m = value; }
    }
}
