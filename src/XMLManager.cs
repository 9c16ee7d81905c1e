/*
 * Static helpers that use XmlSerializer to read objects from four sources (an external path,
 * Resources, a file path used as given, or an asset bundle) and to write objects back as indented
 * UTF-8 XML. The external-path loader and SaveData both resolve names through PathForExternalFile,
 * which picks a base directory per platform on first use and caches it in a static field.
 */
using System.Text;
using System.IO;
using System;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public static class XMLManager
{
	//----------------------------------------------------------------------
	// 함수명 : LoadDataByExternalPath
	// 기  능 : 잘지정된 경로에서 파일을 얻어온다.
	//----------------------------------------------------------------------
	static string ExternalFilePath = null;
	/// <summary>
	/// Returns null when the file is missing; parse exceptions still reach the caller after the
	/// finally closes the stream.
	/// </summary>
	public static object LoadDataByExternalPath (string loadFilePath, Type loadDataType)
	{
		
		object loadData = null;
		
		// File이 존재하면, 데이터를 불러온다.
		loadFilePath = PathForExternalFile(loadFilePath);
		
		if (File.Exists (loadFilePath)) {
			
			FileStream loadFileStream = new FileStream (loadFilePath, FileMode.Open);
			
			// 저장된 XML 데이터를 불러오기 위해 XmlSerializer 객체를 생성한다.
			XmlSerializer serializer = new XmlSerializer (loadDataType);
			
			try {
				// XML 데이터를 읽어 객체에 저장한다.
				loadData = serializer.Deserialize (loadFileStream);
			} finally {
				// 파일스트림을 닫는다.
				loadFileStream.Close ();
			}
		}
		
		return loadData;
	}

	//----------------------------------------------------------------------
	// 함수명 : LoadDataInResourceFolder
	// 기  능 : 해당자셋이 리소스폴더에서 읽음.
	//----------------------------------------------------------------------
	public static object LoadDataInResourceFolder (string loadFilePath, Type loadDataType)
	{
		
		object loadData = null;

		// The result stays null when no resource exists at that path.
		TextAsset loadFile = (TextAsset)Resources.Load(loadFilePath);
		
		if (loadFile) {
			// 저장된 XML 데이터를 불러오기 위해 XmlSerializer 객체를 생성한다.
			XmlSerializer serializer = new XmlSerializer (loadDataType);
			
			// XML 데이터를 읽어 객체에 저장한다.
			StringReader reader = new StringReader (loadFile.text);

			loadData = serializer.Deserialize (reader);

			// Reader를 닫는다.
			reader.Close ();
			
		}
		
		return loadData;
	}

	/// <summary>
	/// Unlike the other loaders, a missing file throws InvalidOperationException instead of
	/// returning null, and parse errors are logged and rethrown as a plain Exception; StartUI
	/// catches both.
	/// </summary>
	public static object LoadDataInInternalFolder(string loadFilePath, Type loadDataType)
	{
		object loadData = null;

		if(File.Exists(loadFilePath))
		{
			FileStream loadFileStream = new FileStream(loadFilePath, FileMode.Open);

			XmlSerializer serializer = new XmlSerializer(loadDataType);

			XmlReaderSettings readerSettings = new XmlReaderSettings();
			// With no resolver, the reader does not fetch external resources, such as DTDs, that
			// the file names.
			readerSettings.XmlResolver = null;

			try
			{
				loadData = serializer.Deserialize(XmlReader.Create(loadFileStream, readerSettings));		
				// 파일스트림을 닫는다.
				loadFileStream.Close ();
			}
			catch (Exception e)
			{
				loadFileStream.Close();
				Debug.Log(e);
				throw new Exception();
			}
		}
		else
		{
			throw new InvalidOperationException("File doesn't exist.");
		}
		return loadData;
	}

	//----------------------------------------------------------------------
	// 함수명 : LoadDataByAssetBundle
	// 기  능 : Asset 번들에서 자러를 읽어온다.
	//----------------------------------------------------------------------
	
	public static object LoadDataByAssetBundle (string p_BundleName, string p_AssetName, Type loadDataType)
	{
		
		object loadData = null;
		
		TextAsset loadFile = AssetBundleManager.GetInstance().GetTextAssetFromBundle(p_BundleName, p_AssetName);

		// When no text asset comes back, the method returns null.
		if(loadFile)
		{
			// 저장된 XML 데이터를 불러오기 위해 XmlSerializer 객체를 생성한다.
			XmlSerializer serializer = new XmlSerializer (loadDataType);
			StringReader reader = new StringReader (loadFile.text);
			loadData = serializer.Deserialize (reader);
			// Reader를 닫는다.
			reader.Close ();
		}
		
		return loadData;
	}
	
	//----------------------------------------------------------------------
	// 함수명 : SaveData
	// 기  능 : 정해진 경로에서 파일을 저장 한다.
	//----------------------------------------------------------------------
	public static void SaveData (string saveFilePath, object saveData)
	{
		
		XmlTextWriter textWriter = null;
		// Errors, including a null saveData, are caught and printed, not rethrown.
		try {
			MonoBehaviour.print("Data Save Try." );
			
			XmlSerializer serializer = new XmlSerializer (saveData.GetType ());
			// XmlTextWriter creates the file or overwrites an existing one.
			textWriter = new XmlTextWriter(PathForExternalFile(saveFilePath), Encoding.UTF8);
			textWriter.Formatting = Formatting.Indented;
			serializer.Serialize (textWriter, saveData);
			textWriter.Close();
			
			MonoBehaviour.print("Data Save Success.");
			
		} catch (Exception e) {
			
			if(textWriter != null)
				textWriter.Close();
			MonoBehaviour.print("Data Save Error.");
			
		}
	}

	public static string PathForExternalFile(string filename)
	{
		// Cached after the first call, so the platform check runs once per session.
		if(ExternalFilePath != null)
		{
			return Path.Combine (ExternalFilePath, filename);
		}
		else
		{

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				
				// On iOS the last five characters of dataPath are dropped and Documents is
				// appended.
				ExternalFilePath = Application.dataPath.Substring (0, Application.dataPath.Length - 5);

				ExternalFilePath = Path.Combine (ExternalFilePath, "Documents");
			}
			else if( Application.platform == RuntimePlatform.Android )
			{
				ExternalFilePath = Application.persistentDataPath;
			}
			else
			{
				ExternalFilePath = Application.dataPath;
			}
			
			return Path.Combine (ExternalFilePath, filename);
		}

	}

}
