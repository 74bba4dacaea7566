// Stand-in for the maker's AESCipher: AES-CBC, PKCS7 padding, UTF-8 text, cipher text as Base64.
// The key string's UTF-8 bytes are zero-padded to the next AES key size (16, 24 or 32 bytes, cut at
// 32) and the IV string's to 16 bytes, so a 16- or 32-character key is used as it is.
using System;
using System.Security.Cryptography;
using System.Text;

public class AESCipher
{
	readonly byte[] _key;
	readonly byte[] _iv;

	public AESCipher(string key, string iv)
	{
		byte[] k = Encoding.UTF8.GetBytes(key);
		_key = Fit(k, k.Length <= 16 ? 16 : k.Length <= 24 ? 24 : 32);
		_iv = Fit(Encoding.UTF8.GetBytes(iv), 16);
	}

	static byte[] Fit(byte[] bytes, int size)
	{
		byte[] result = new byte[size];
		Array.Copy(bytes, result, Math.Min(bytes.Length, size));
		return result;
	}

	Aes Create()
	{
		Aes aes = Aes.Create();
		aes.Key = _key;
		aes.IV = _iv;
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		return aes;
	}

	public string Encrypt(string text)
	{
		using (Aes aes = Create())
		{
			byte[] plain = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
		}
	}

	public string Decrypt(string text)
	{
		using (Aes aes = Create())
		{
			byte[] cipher = Convert.FromBase64String(text);
			return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
		}
	}
}
