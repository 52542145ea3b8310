/*
 * Declares a single contract for objects that render themselves as text.
 */
namespace QuaraVik.Excel
{
    internal interface ITemplatable
    {
        string GetTemplateOutput();
    }
}
