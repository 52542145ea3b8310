/*
 * Base for templates: a subclass receives its data object through the write-only Container
 * property and renders it as text in GetTemplateOutput.
 */
namespace QuaraVik.Excel
{
	/// <summary>
	/// Summary description for AbstractTemplate.
	/// </summary>
	public abstract class AbstractTemplate : ITemplatable
	{
		protected object _container;
		
		protected AbstractTemplate()
		{
		}

		public abstract object Container { set; }

        #region ITemplatable Members

        public abstract string GetTemplateOutput();

        #endregion
    }
}
