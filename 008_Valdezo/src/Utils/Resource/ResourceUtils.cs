/*
 * Loads bitmaps and strings from .resources data embedded in an assembly, which is found either by
 * name or through a type it contains. Each method builds a ResourceManager for the base name and
 * looks up one entry by key. Frame variants use the ImageFrameStyle value's name as the key.
 * Failures give null, or an empty string for the text lookup, after showing a message box in the
 * assembly-name variants or logging through MDebug in the type variants.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Valdezo.Elements.Frame;
using Valdezo.Utils.Debug;
namespace Valdezo.Utils.Resource
{
	/// <summary>
	/// Loads bitmaps and strings from embedded resources.
	/// </summary>
	public class ResourceUtils
	{
		/// <summary>
		/// Only the first two methods store their manager here; the others use a local manager.
		/// Each call replaces it.
		/// </summary>
		ResourceManager rm;
		public ResourceUtils()
		{
			
		}
        /// <summary>
		/// Loads a bitmap from a resource of the named assembly.
		/// </summary>
		/// <param name="bitmapName">BitmapName</param>
		/// <returns>a Bitmap</returns>
		public Bitmap LoadBitmapFormResource (string assemblyName , string resourceName ,string bitmapName) 
		{
			try
			{
				Assembly thisExe;
				// A name that cannot be resolved throws, which lands in the catch.
				thisExe = System.Reflection.Assembly.Load(assemblyName);
				rm = new ResourceManager(resourceName, thisExe);
				// A missing key makes GetObject return null, which passes through the cast. A
				// non-bitmap entry throws InvalidCastException, and a missing resource file throws
				// MissingManifestResourceException; the catch handles both.
				Bitmap bitmap = (Bitmap)rm.GetObject(bitmapName);
				return bitmap;
			}
			catch(Exception ex)
			{
				// Shows a message box before returning null.
				MessageBox.Show(string.Format("Can't Load this Resource : {0} ",ex.Message));
			}
			return null;
		}

        public Bitmap LoadBitmapFormResource(Type type, string resourceName, string bitmapName)
        {
            try
            {
                Assembly thisExe;
                thisExe = System.Reflection.Assembly.GetAssembly(type);
                rm = new ResourceManager(resourceName, thisExe);
                Bitmap bitmap = (Bitmap)rm.GetObject(bitmapName);
                return bitmap;
            }
            #region catch
            catch (Exception ex)
            {
                // Logs instead of showing UI, then returns null.
                MDebug.Log("Can't Load this Resource : " + ex.Message);
                return null;
            }
            #endregion
        }

		public Bitmap LoadBitmapFrameResource(Type type , string resourceName , ImageFrameStyle fis)
		{
			try
            {
				Assembly thisExe;
				thisExe = System.Reflection.Assembly.GetAssembly(type);
        
				ResourceManager rm = new ResourceManager(resourceName, thisExe);
				// The key is the enum member's name.
				Bitmap bitmap = (Bitmap)rm.GetObject(fis.ToString());
				return bitmap;
			}
			#region catch
			catch (Exception ex)
            {
				MDebug.Log("Can't Load this Resource : " + ex.Message);
				return null;
            }
			#endregion
		}
		/// <summary>
		/// Looks up the entry named after the enum value plus "_property". A non-string entry or a
		/// missing resource file gives an empty string, but a missing key returns null.
		/// </summary>
		public string LoadStringResource(Type type , string resourceName , ImageFrameStyle fis)
		{
			Assembly thisExe;
			thisExe = System.Reflection.Assembly.GetAssembly(type);
			ResourceManager rm = new ResourceManager(resourceName, thisExe);
			try
			{
				string str = (string)rm.GetObject(fis.ToString()+"_property");
				return str;
			}
			catch
			{
				return string.Empty;
			}
		}

        /// <summary>
        /// Same lookup as the type-based frame overload, but the assembly is loaded by name and
        /// failures show a message box.
        /// </summary>
        public Bitmap LoadBitmapFrameResource(string assemblyName, string resourceName, ImageFrameStyle fis)
        {
            try
            {
                Assembly thisExe;
                thisExe = System.Reflection.Assembly.Load(assemblyName);

                ResourceManager rm = new ResourceManager(resourceName, thisExe);
                Bitmap bitmap = (Bitmap)rm.GetObject(fis.ToString());
                return bitmap;
            }
            #region catch
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Can't Load this Resource : {0} ", ex.Message));
            }
            #endregion
            return null;
        }
        /// <summary>
        /// Takes any entry name instead of a frame style; failures are logged and give null.
        /// </summary>
        public Bitmap LoadBitmapFrameResource(Type type, string resourceName, string resourceID)
        {
            try
            {
                Assembly thisExe;
                thisExe = System.Reflection.Assembly.GetAssembly(type);

                ResourceManager rm = new ResourceManager(resourceName, thisExe);
                Bitmap bitmap = (Bitmap)rm.GetObject(resourceID);
                return bitmap;
            }
            #region catch
            catch (Exception ex)
            {
                MDebug.Log("Can't Load this Resource : " + ex.Message);
            }
            #endregion
            return null;
        }
      
    }
}
