/*
 * Holds a version number, set to CurrentVersion when the object is created, plus a free Tag.
 */
namespace PritaNor.Blaise.Layout.Resource
{
	public class ResourceVersionInfo
	{
		int _versionNumber;
		/// <summary>
		/// Version numbers tied to named features; CurrentVersion and ImageSizeVersion2 share the
		/// value 31, the highest here.
		/// </summary>
		public const int CurrentVersion = 31;
		public const int ImageSizeVersion2 = 31;
		public const int FixedApplyAutomaticallyVersion = 28;
		public const int ApplyAutomaticallyVersion = 27;
		public const int FieldPropertyVersion = 24;
		public const int RequiredStyleVersion = 21;
		public const int PrintActionVersion = 20;
		public const int GroupPageErrorVersion = 19;
		public const int ImageSizeVersion = 18;
		public const int AbortPageVersion = 12;
		public const int SectionVersion = 8;
		public const int MediaAsXmlVersion = 7;


		public ResourceVersionInfo()
		{
			_versionNumber = CurrentVersion;
		}

		public int VersionNumber
		{
			get { return _versionNumber; }
			set { _versionNumber = value; }
		}

		public object Tag { get; set; }
	}
}
