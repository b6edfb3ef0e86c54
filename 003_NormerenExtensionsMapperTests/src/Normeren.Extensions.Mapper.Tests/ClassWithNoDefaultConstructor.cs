/*
 * Holds one integer, and its only constructor is internal and takes that integer, so there is no
 * parameterless constructor.
 */
namespace Normeren.Extensions.Mapper.Tests
{
    public class ClassWithNoDefaultConstructor
    {
        public int X { get; set; }

        internal ClassWithNoDefaultConstructor(int x)
        {
            X = x;
        }
    }
}
