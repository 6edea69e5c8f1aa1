/*
 * Pairs a display name with an integer code for combo-box options.
 */
namespace ZENTAVIO.Utility
{
    public class MyCombo
    {
        public string Name { get; set; }
        public int Code { get; set; }
    }
}
