/*
 * Holds the text and link strings for an information page; the constructor fills them once from
 * localized resources, fixed link addresses and the executing assembly's version, and each setter
 * only stores its value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Obtano.Wp7.AdvancedExplorer
{
	public class InfoViewModel
	{
		private string emailAdd;
		public string EmailAddress{
			get {
				return emailAdd; 
			}
			set {
				emailAdd = value;
			}
		}
		/// <summary>
		/// Built on each read by prefixing mailto: to EmailAddress, so it follows later changes; a
		/// null address yields just "mailto:".
		/// </summary>
		public string EmailAddressLink {
			get{
				return "mailto:"+ EmailAddress;
			}
		}
		
		private string project;
		public string ProjectLink{
			get {
				return project; 
			}
			set {
				project = value;
			}
		}

		private string projectFeedback;
		public string ProjectFeedbackLink{
			get {
				return projectFeedback; 
			}
			set {
				projectFeedback = value;
			}
		}
		
		private string info;
		public string InfoText {
			get { return info; }
			set {
				info = value;
			}
		}

		private string version;
		public string VersionText {
			get { return version; }
			set {
				version = value;
			}
		}
		
		private string contact;
		public string ContactText {
			get { return contact; }
			set {
				contact = value;
			}
		}
		
		public InfoViewModel ()
		{
			InfoText = Obtano.Wp7.AdvancedExplorer.Resources.AppResources.Infotext;
			ProjectLink = "http://project-home.example/";
			ProjectFeedbackLink = "http://feedback-board.example/";
			// The version object is formatted into the InfoVersion resource text, for example as
			// 1.2.0.0.
			VersionText = string.Format(Obtano.Wp7.AdvancedExplorer.Resources.AppResources.InfoVersion, GetCurrentVersionNumber());
			ContactText = Obtano.Wp7.AdvancedExplorer.Resources.AppResources.InfoContactQuestion;
			EmailAddress = "support@app-team.example";
		}

		/// <summary>
		/// Reads the version from the assembly's full display name; the result is null if that name
		/// has no version part.
		/// </summary>
		public static Version GetVersionNumber (System.Reflection.Assembly assembly)
		{
			var assname = new System.Reflection.AssemblyName (assembly.FullName);
			return assname.Version;
		}

		public static Version GetCurrentVersionNumber ()
		{
			// GetExecutingAssembly gives the assembly containing this code.
			return GetVersionNumber (System.Reflection.Assembly.GetExecutingAssembly ());
		}

	}
}
