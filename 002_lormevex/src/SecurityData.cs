/*
 * Hides values in memory and provides crypto helpers. Encrypt and Decrypt shift UTF-16 bytes by a
 * random per-process key from MakeCode, held in keyCode, and pass a byte sum to detect changes.
 * EncryptData and DecryptData wrap TripleDES in CBC mode with an ASCII key and IV and Base64 text.
 * SHAstring returns a hex SHA-1 digest, and verifyPurchase checks an RSA SHA-1 signature against a
 * Base64 public key. Encrypt must run before Decrypt, because only Encrypt creates keyCode.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto.Parameters;

public class SecurityData
{
	/// <summary>
	/// Created on the first Encrypt call and kept only in this static field, so Encrypt output can
	/// be decoded only while this same key stays in memory.
	/// </summary>
	private static string keyCode = null;
	
	public SecurityData()
	{
	}
	
	// Helper methods
		
	public static string MakeCode()
	{
		StringBuilder sb = new StringBuilder();
		RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
		byte[] rnd = new byte[4];
		
		for (int i = 0; i < 8; i++)
		{
			rng.GetBytes(rnd);
			// Dividing a 32-bit unsigned value by 2^32 puts r in [0, 1).
			double r = BitConverter.ToUInt32(rnd, 0) / 4294967296.0;
			// Maps r to character codes 65 through 116; for example, r = 0.5 gives floor(26 + 65)
			// = 91.
			char c = Convert.ToChar(Convert.ToInt32(Math.Floor(52 * r + 65)));
			sb.Append(c);
		}
		return sb.ToString(); 
	}
	
	public static byte[] Encrypt(string inStr, ref int sum)
	{
		if(keyCode == null)
			keyCode = MakeCode();
		
		return Encrypt (inStr, keyCode ,ref sum);
	}
	
	/// <summary>
	/// Adds each plaintext byte to the key byte at the same index modulo the key length, wrapping
	/// at 256, so 200 + 100 gives 44. sum totals the plaintext bytes for Decrypt to check.
	/// </summary>
	private static byte[] Encrypt(string str, string key, ref int sum)
	{
		byte[] key_byte = ConvertStringToByteArray(key); 
		
		sum = 0;
		
		byte[] str_byte = ConvertStringToByteArray(str);
		
		byte[] result = new byte[str_byte.Length];
		
		for (int i = 0; i < str_byte.Length; i++)
		{
			byte s = str_byte[i];
			sum += s;
			result[i] = (byte)((s + key_byte[i % key_byte.Length]) % 256);
		}
		return result;
	}
	
	public static string Decrypt(byte[] inByte, int sum)
	{
		return Decrypt (inByte, keyCode, sum);
	}	
	
	private static string Decrypt(byte[] inByte, string key, int sum)
	{
		byte[] key_byte = ConvertStringToByteArray(key);
		
		int sum2 = 0;
 
		byte[] result = new byte[inByte.Length];
		
		for (int i = 0; i < inByte.Length; i++)
		{ 
			byte b = inByte[i]; 
			// Adding 256 before subtracting keeps the value non-negative: 44 + 256 - 100 = 300,
			// and 300 % 256 = 200 recovers the byte.
			result[i] = (byte)((b + 256 - key_byte[i % key_byte.Length]) % 256);
			sum2 += result[i];
		}
		
		// When the byte sums differ, this returns "0" instead of the text, so callers that parse a
		// number get zero.
		if(sum != sum2)
		    return "0";
		
		return ConvertByteArrayToString(result);
	}
	
	public static string EncryptData(string str, string key, string iv)
	{
		byte[] _key = System.Text.Encoding.ASCII.GetBytes (key);
		byte[] _iv = System.Text.Encoding.ASCII.GetBytes (iv);
		byte[] _plainValue = System.Text.Encoding.ASCII.GetBytes (str); 
		byte[] encrypted = new byte[0]; 
		 
		// TripleDES needs a 16- or 24-byte key and an 8-byte IV, so key and iv must be ASCII
		// strings of those lengths. The default PKCS7 padding handles any text length.
		TripleDES desAlg = TripleDES.Create(); 
		 
		desAlg.IV = _iv;
		desAlg.Key= _key; 
		desAlg.Mode = CipherMode.CBC; 
		
		ICryptoTransform encryptTr = desAlg.CreateEncryptor(); 
		encrypted = encryptTr.TransformFinalBlock( _plainValue, 0, _plainValue.Length );
 		
		return Convert.ToBase64String (encrypted);
	}
 
	/// <summary>
	/// Reverses EncryptData with the same key and iv. Any failure, such as bad Base64 or a wrong
	/// key, is swallowed and yields an empty string.
	/// </summary>
	public static string DecryptData(string str, string key, string iv) 
	{
		string decrypString = string.Empty;
		byte[] encryptedData = null;
		MemoryStream memStream = null;
		TripleDESCryptoServiceProvider tripleDes = null;
		CryptoStream cryptoStream = null;
		ICryptoTransform CryptTr = null;
		StreamReader reader = null;
		
		try 
		{ 
			encryptedData = Convert.FromBase64String(str);
			memStream = new MemoryStream(encryptedData, 0, encryptedData.Length); 
			tripleDes = new TripleDESCryptoServiceProvider();      
 			 
			CryptTr = tripleDes.CreateDecryptor(ConvertStringToByteArrayA(key), ConvertStringToByteArrayA(iv));
			
			cryptoStream = new CryptoStream(
				memStream,CryptTr, CryptoStreamMode.Read); 
			reader = new StreamReader(cryptoStream);
			// StreamReader decodes as UTF-8 by default, which matches the ASCII bytes that
			// EncryptData encrypts.
			decrypString = reader.ReadToEnd(); 
 		} 
		catch (Exception) 
		{ 
		} 
		finally
		{
			if (reader != null) 
			{ 
				reader.Close(); 
				reader = null; 
			}
			//Clear some memory
			if (cryptoStream != null) 
			{ 
				cryptoStream.Clear(); 
				cryptoStream = null; 
			}
			if (CryptTr != null) 
			{ 
				CryptTr.Dispose(); 
				CryptTr = null; 
			} 
			if (tripleDes != null) 
			{ 
				tripleDes.Clear(); 
				tripleDes = null; 
			} 
			if (memStream != null) 
			{ 
				memStream.Close(); 
				memStream = null; 
			}        
		} 
		return decrypString; 
 	}
	
	//util
	private static byte[] ConvertStringToByteArray(string s)
	{
		return new UnicodeEncoding().GetBytes(s); // 유니코드
	}
	
	private static string ConvertByteArrayToString(byte[] b)
	{
		return new UnicodeEncoding().GetString(b,0,b.Length);
	}
	
	private static byte[] ConvertStringToByteArrayA(string s)
	{
		return new ASCIIEncoding().GetBytes(s); //아스키 코드 
	}
	
	private static string ConvertByteArrayToStringA(byte[] b)
	{
		return new ASCIIEncoding().GetString(b,0,b.Length);
	}
	
	private static byte[] ConvertStringToByteArrayB(string s)
	{
		return System.Convert.FromBase64String(s); //base 64
	}
	
	private static string ConvertByteArrayToStringB(byte[] b)
	{
		return System.Convert.ToBase64String(b);
	}
	
	public static string SHAstring(string str)
	{
			UTF8Encoding encoder = new  UTF8Encoding();
			byte[] bytes = encoder.GetBytes(str);
			SHA1 sha = new SHA1CryptoServiceProvider();
			byte[] hashed = sha.ComputeHash(bytes);
			// Yields 40 lowercase hex characters, two per digest byte, with BitConverter's dashes
			// removed.
			return BitConverter.ToString( hashed ).Replace( "-", string.Empty ).ToLower();
	}
	
	public static bool verifyPurchase(string publicKey_64, string signedData, string signature)
	{
		RsaKeyParameters rsaKey = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey_64));
		// BigInteger.ToByteArray is big-endian two's complement, so a modulus whose top bit is set
		// gains a leading zero sign byte.
		byte[] exponent = rsaKey.Exponent.ToByteArray();
		byte[] modulus = rsaKey.Modulus.ToByteArray();
		
		int leadingZeros = 0;
		for (int i = 0; i < modulus.Length; i++)
		{
			if (modulus[i] == 0)
				leadingZeros++;
			else
				break;
		}
		
		// RSAParameters expects unsigned big-endian values, so leading zero bytes are dropped; a
		// 257-byte 2048-bit modulus becomes 256 bytes.
		byte[] trimmedModulus = new byte[modulus.Length - leadingZeros];
		Array.Copy(modulus, leadingZeros, trimmedModulus, 0, modulus.Length - leadingZeros);
		
		RSAParameters rsaParams = new RSAParameters();
		rsaParams.Exponent = exponent;
		rsaParams.Modulus = trimmedModulus;
		
		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
		rsa.ImportParameters(rsaParams);
		// Checks a PKCS#1 v1.5 signature over the SHA-1 hash of the ASCII bytes of signedData.
		return rsa.VerifyData(Encoding.ASCII.GetBytes(signedData), "SHA1", Convert.FromBase64String(signature));
	}
}
