/*
 * Declares an empty public class with no members or behaviour.
 */
namespace ZENTAVIO.Helper
{
    public class IsModified
    {

    }
}
