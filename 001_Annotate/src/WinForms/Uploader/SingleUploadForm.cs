namespace Annotate.WinForms.Uploader
{
	/// <summary>
	/// The upload view for one picture: the upload control with that picture in its list.
	/// </summary>
	public class SingleUploadForm : UploadControl
	{
		private string fileName;

		public string FileName
		{
			get { return fileName; }
			set
			{
				fileName = value;
				LoadFiles(new[] { value });
			}
		}
	}
}
