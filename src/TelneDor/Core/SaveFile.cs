/*
 * Reads and writes one named text file, either as plain UTF-8 or encrypted with Rijndael under a
 * key derived from a secret string. A SaveFile stores only a folder and a file name, and each call
 * opens, finishes and closes its own streams, so nothing stays open between calls. The static Read
 * overloads decrypt data already in memory with the same key derivation.
 */
using System.Security.Cryptography;
using System.Text;
using System.IO;
using UnityEngine;

namespace TelneDor.Core
{
	public class SaveFile
	{
		public SaveFile(string name, string path)
		{
			this._name = name;
			this._path = path;
		}

		public string FullPath
		{
			get
			{
				// Joins folder and name with a slash, e.g. path "a/b" and name "c.txt" give
				// "a/b/c.txt".
				return this._path + "/" + this._name;
			}
		}

		public bool Exists
		{
			get
			{
				// An empty or null name returns false without touching the disk.
				return !string.IsNullOrEmpty(this._name) && File.Exists(this.FullPath);
			}
		}

		public void Delete()
		{
			File.Delete(this.FullPath);
		}

		public void Write(string content)
		{
			// File.Create replaces any existing file, so each write overwrites the whole content.
			using (Stream stream = File.Create(this.FullPath))
			{
				using (StreamWriter streamWriter = new StreamWriter(stream, Encoding.UTF8))
				{
					streamWriter.Write(content);
					streamWriter.Flush();
					streamWriter.Close();
				}
				stream.Close();
			}
		}

		public void Write(string secret, string content)
		{
			using (Rijndael rijndael = Rijndael.Create())
			{
				byte[] salt = new byte[8];
				// The salt array is built the same way here and in both Read overloads, so one
				// secret always reproduces the same key and IV; the first 32 derived bytes become
				// the key and the next 16 the IV.
				Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(secret, salt);
				rijndael.Key = rfc2898DeriveBytes.GetBytes(32);
				rijndael.IV = rfc2898DeriveBytes.GetBytes(16);
				ICryptoTransform transform = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);
				using (Stream stream = File.Create(this.FullPath))
				{
					using (CryptoStream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Write))
					{
						// Closing this writer also closes the CryptoStream, which writes the final
						// padded block; until then the file holds incomplete ciphertext.
						using (StreamWriter streamWriter = new StreamWriter(cryptoStream, Encoding.UTF8))
						{
							streamWriter.Write(content);
							streamWriter.Flush();
							streamWriter.Close();
						}
						cryptoStream.Close();
					}
					stream.Close();
				}
			}
		}

		/// <summary>
		/// Decrypts the whole file with the key and IV derived as in the encrypting Write; a
		/// different secret gives a different key, so decoding fails or yields unreadable text.
		/// </summary>
		public string Read(string secret)
		{
			string result = string.Empty;
			using (Rijndael rijndael = Rijndael.Create())
			{
				byte[] salt = new byte[8];
				Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(secret, salt);
				rijndael.Key = rfc2898DeriveBytes.GetBytes(32);
				rijndael.IV = rfc2898DeriveBytes.GetBytes(16);
				ICryptoTransform transform = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);
				using (Stream stream = File.OpenRead(this.FullPath))
				{
					using (CryptoStream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Read))
					{
						using (StreamReader streamReader = new StreamReader(cryptoStream, Encoding.UTF8))
						{
							result = streamReader.ReadToEnd();
							streamReader.Close();
						}
						cryptoStream.Close();
					}
					stream.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// Counterpart of the plain Write; File.OpenRead throws when the file is absent, so check
		/// Exists before calling.
		/// </summary>
		public string Read()
		{
			string result = string.Empty;
			using (Stream stream = File.OpenRead(this.FullPath))
			{
				using (StreamReader streamReader = new StreamReader(stream, Encoding.UTF8))
				{
					result = streamReader.ReadToEnd();
					streamReader.Close();
				}
				stream.Close();
			}
			return result;
		}

		public static string Read(string secret, string content)
		{
			// The string is turned into bytes with Encoding.Default and then decrypted exactly as
			// file contents would be.
			byte[] bytes = Encoding.Default.GetBytes(content);
			return SaveFile.Read(secret, bytes);
		}

		public static string Read(string secret, byte[] bytes)
		{
			string result = string.Empty;
			using (Rijndael rijndael = Rijndael.Create())
			{
				byte[] salt = new byte[8];
				Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(secret, salt);
				rijndael.Key = rfc2898DeriveBytes.GetBytes(32);
				rijndael.IV = rfc2898DeriveBytes.GetBytes(16);
				ICryptoTransform transform = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);
				using (Stream stream = new MemoryStream(bytes))
				{
					using (CryptoStream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Read))
					{
						using (StreamReader streamReader = new StreamReader(cryptoStream, Encoding.UTF8))
						{
							result = streamReader.ReadToEnd();
							streamReader.Close();
						}
						cryptoStream.Close();
					}
					stream.Close();
				}
			}
			return result;
		}

		private string _name;

		private string _path;
	}
}
