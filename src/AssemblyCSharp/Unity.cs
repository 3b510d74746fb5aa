/*
 * Declares an empty class Unity that has only a parameterless constructor.
 */
namespace AssemblyCSharp
{
    public class Unity
    {
        public Unity()
        {
        }
    }
}
