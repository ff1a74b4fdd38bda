/*
 * Declares a three-member enum in the test namespace, valued 0 to 2.
 */
namespace Game.Test
{
    public enum aaaa{ a, b, c }
}
