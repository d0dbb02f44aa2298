/*
 * Saves and loads one string per file under Unity's persistent data folder, optionally passing it
 * through StringCipher. Each file holds a single length-prefixed BinaryWriter string, and loading
 * reads it back with one ReadString. Errors raised while writing or reading are logged and
 * returned as false or null instead of thrown.
 */
using System;
using System.IO;
using UnityEngine;

namespace WeldaNo
{
	public class FileUtils
	{
		string defaultPath = Application.persistentDataPath;
		bool debug = true;

		public bool SaveToFile(string path, string fileName, string strData)
		{
			// A null path falls back to defaultPath.
			string filepath = Path.Combine (path ?? defaultPath,fileName);
			FileStream file;
			if(File.Exists(filepath))
			{
				// Opening an existing file does not truncate it, so a shorter string leaves old
				// bytes after it; the length prefix makes ReadString ignore them.
				file = File.Open (filepath, FileMode.Open);
			}else
			{
				file = File.Open (filepath, FileMode.Create);
			}
			try
			{
				// Closing the writer also closes the underlying file.
				BinaryWriter bw = new BinaryWriter(file);
				bw.Write (strData);
				bw.Close ();
				return true;
			}catch(Exception e)
			{
				CustomLogger.Error (e.ToString ());
				file.Close ();
				return false;
			}
		}

		public bool SaveToFile(string fileName, string strData)
		{
			return SaveToFile (defaultPath, fileName, strData);
		}

		public bool SaveEncryptedToFile( string filename, string strData, string passPhrase)
		{
			string encrypted = EncryptString.StringCipher.Encrypt (strData, passPhrase);
			// Stores the Base64 ciphertext, so reading it back needs the same passphrase in
			// LoadFromFileEncrypted.
			return SaveToFile (filename, encrypted);
		}

		public string LoadFromFileEncrypted(string fileName, string passPhrase)
		{
			string data = null;
			// Always reads from defaultPath, so files saved under a custom path are not found
			// here.
			string filepath = Path.Combine (defaultPath,fileName);
			FileStream file;


			if(File.Exists(filepath))
			{
				file = File.Open (filepath, FileMode.Open);
			}else
			{
				Log("File Dont exist.");
				return null;
			}
			try
			{
				BinaryReader br = new BinaryReader(file);
				data = br.ReadString ();
				br.Close ();
				// Bad Base64 or a failed decryption throws into the catch and returns null.
				data = EncryptString.StringCipher.Decrypt(data, passPhrase);
				
			}catch(Exception e)
			{
				CustomLogger.Error ("LoadFromFileEncrypted: " + e.ToString ());
				file.Close ();
				return null;
			}
			return data;
		}

		public string LoadFromFile( string fileName)
		{
			string data = null;
			string filepath = Path.Combine (defaultPath,fileName);
			FileStream file;


			if(File.Exists(filepath))
			{
				file = File.Open (filepath, FileMode.Open);
			}else
			{
				Log("File Dont exist.");
				return null;
			}
			try
			{
				BinaryReader br = new BinaryReader(file);
				data = br.ReadString ();
				br.Close ();
				
			}catch(Exception e)
			{
				CustomLogger.Error ("LoadFromFile: " + e.ToString ());
				file.Close ();
				return null;
			}
			return data;
		}

		/// <summary>
		/// Missing-file notices are printed only while debug is true.
		/// </summary>
		void Log(string msg)
		{
			if (debug) {
				CustomLogger.Log (msg);
			}
		}
	}
}
