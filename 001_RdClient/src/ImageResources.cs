/*
 * Hands out images stored in the assembly's resources, each getter returning one Bitmap or Icon.
 * Every getter fetches the shared ResourceManager from GetResourceManager, which builds it on
 * first use and keeps it in resourceMan. The getter then asks that manager for the object whose
 * name ResourceKeyDecoder.ath returns for a fixed number, passing the culture held in
 * resourceCulture. SetResourceCulture and GetResourceCulture write and read that culture, and all
 * later lookups share it. No call order is required, since the manager is created on demand.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

/// <summary>
/// DebuggerNonUserCode makes a debugger using Just My Code step over these members, and
/// GeneratedCode tags the class with the tool name and version given here. The class is sealed and
/// internal, so only this assembly calls it, and all access goes through the static members.
/// </summary>
[DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
internal sealed class ImageResources
{
	/// <summary>
	/// Shared by every getter; it stays null until GetResourceManager first runs, then holds the
	/// single manager for the rest of the process.
	/// </summary>
	private static ResourceManager resourceMan;
	/// <summary>
	/// Culture passed to every lookup. It is null until SetResourceCulture is called, and a null
	/// culture makes ResourceManager use the current thread's UI culture.
	/// </summary>
	private static CultureInfo resourceCulture;
	internal static ResourceManager GetResourceManager()
	{
		// This check by reference runs on each call, so the manager is created once on first use
		// and the same instance is returned afterwards.
		if (object.ReferenceEquals(ImageResources.resourceMan, null))
		{
			// The base name comes from ResourceKeyDecoder.ath and the assembly is the one holding
			// this class, so every resource name used below must exist in that one resource set.
			// For other cultures, ResourceManager searches that assembly's satellite assemblies
			// and falls back to the neutral resources.
			resourceMan = new System.Resources.ResourceManager(ResourceKeyDecoder.ath(-287582447), typeof(ImageResources).Assembly);
		}
		return ImageResources.resourceMan;
	}
	/// <summary>
	/// Returns only the value last stored by SetResourceCulture, or null if none was stored; it
	/// does not report the culture actually used for lookups.
	/// </summary>
	internal static CultureInfo GetResourceCulture()
	{
		return ImageResources.resourceCulture;
	}
	/// <summary>
	/// Affects only getters called after it, not objects already returned; passing null returns
	/// lookups to the current UI culture.
	/// </summary>
	internal static void SetResourceCulture(CultureInfo culture)
	{
		ImageResources.resourceCulture = culture;
	}
	/// <summary>
	/// Each getter below follows the same two steps: look up one object by name in the shared
	/// manager under resourceCulture, then cast it to the declared type. To add an image, copy this
	/// shape with the number that yields the new resource's name from ResourceKeyDecoder.ath.
	/// </summary>
	internal static Bitmap GetBitmap01()
	{
		// GetObject returns null when no resource of that name exists in the chosen culture or its
		// fallbacks, and throws MissingManifestResourceException when no usable resource set is
		// found at all.
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582386), ImageResources.resourceCulture);
		// Casting null yields null, so a missing image reaches the caller as null; a resource of
		// another type fails here with InvalidCastException.
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap02()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582400), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap03()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582381), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap04()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582560), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap05()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582581), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	/// <summary>
	/// Icon getters differ from bitmap getters only in the cast, so the stored resource must really
	/// be an icon. Changing a getter's return type means changing its cast and the stored resource
	/// together.
	/// </summary>
	internal static Icon GetIcon01()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582561), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Icon GetIcon02()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582575), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Bitmap GetBitmap06()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582493), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap07()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582477), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap08()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582525), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap09()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582674), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap10()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582658), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap11()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582669), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap12()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582718), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap13()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582609), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap14()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582595), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	/// <summary>
	/// Icon and bitmap getters are interleaved, so the number in a getter's name gives no hint of
	/// its resource name; only the number passed to ResourceKeyDecoder.ath ties a getter to its
	/// image.
	/// </summary>
	internal static Icon GetIcon03()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582648), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Bitmap GetBitmap15()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287582633), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap16()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583835), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap17()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583823), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap18()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583844), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap19()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583853), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap20()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583746), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap21()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583796), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap22()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583805), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap23()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583953), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap24()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583968), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Icon GetIcon04()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583992), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Icon GetIcon05()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583890), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	/// <summary>
	/// Calling a getter again repeats the lookup, since nothing in this class keeps the returned
	/// Bitmap.
	/// </summary>
	internal static Bitmap GetBitmap25()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583884), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Icon GetIcon06()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583905), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Icon GetIcon07()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287584092), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Bitmap GetBitmap26()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287584115), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Icon GetIcon08()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287584105), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Icon GetIcon09()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287584001), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Bitmap GetBitmap27()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287584057), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Icon GetIcon10()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287584048), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Icon GetIcon11()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287584197), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Bitmap GetBitmap28()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287584254), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap29()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287584236), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Icon GetIcon12()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287584155), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Icon GetIcon13()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287584144), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Icon GetIcon14()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287584161), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	internal static Icon GetIcon15()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583316), ImageResources.resourceCulture);
		return (Icon)obj;
	}
	/// <summary>
	/// Because resourceCulture is read at call time, the same getter called before and after
	/// SetResourceCulture may return images from different cultures when localized copies exist.
	/// </summary>
	internal static Bitmap GetBitmap30()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583299), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap31()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583311), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap32()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583334), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap33()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583253), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap34()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583244), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap35()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583272), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap36()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583455), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap37()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583482), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap38()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583378), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap39()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583364), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap40()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583420), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap41()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583406), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap42()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583555), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap43()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583610), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap44()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583598), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap45()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583513), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	internal static Bitmap GetBitmap46()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583499), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
	/// <summary>
	/// Any getter, this last one included, can be called first, because each goes through
	/// GetResourceManager and so creates the manager itself if needed.
	/// </summary>
	internal static Bitmap GetBitmap47()
	{
		object obj = ImageResources.GetResourceManager().GetObject(ResourceKeyDecoder.ath(-287583550), ImageResources.resourceCulture);
		return (Bitmap)obj;
	}
}
