using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Steganongraphy : MonoBehaviour {


	/// <summary>
	/// Hides the message in the alpha of the first pixels: a 32-bit length header, then one pixel
	/// per bit, with alpha 1 for set and 0.99 for clear. The image needs 32 + 8 pixels per
	/// character, so "hi" needs 48.
	/// </summary>
	public static Texture2D Encode(Texture2D image, string message) {
		var texture = new Texture2D(image.width,image.height);
		var messageLength = 0;

		//conver the sting to bits
		var messageEncoding = System.Text.Encoding.ASCII;
		var messageAsBytes = messageEncoding.GetBytes(message);
		var messageAsBits = new BitArray(messageAsBytes);

		// Counts bits, 8 per ASCII character.
		messageLength = messageAsBits.Length;

		//convert the message length (bits) to bits
		var messageLengthAsBits = new BitArray(BitConverter.GetBytes(messageLength));

		//create bit array to contain all the bits
		var bits = new BitArray(messageLengthAsBits.Length + messageLength);

		//add the meassage length to the top
		var bitsIndex = 0;
		for(var mlb=0; mlb<messageLengthAsBits.Length; mlb++) {
			bits[mlb] = messageLengthAsBits[mlb];
			bitsIndex++;
		}

		//add the rest of the message after
		for(var mb=0; mb<messageAsBits.Length; mb++) {
			bits[bitsIndex] = messageAsBits[mb];
			bitsIndex++;
		}

		//encode all the bits to the pixels
		var pixels = image.GetPixels();

		for(var i=0; i<bits.Length; i++) {
			if(bits[i]) {
				pixels[i].a = 1;
			} else {
				pixels[i].a = 0.99f;
			}
		}

		// The pixels after the message keep their colours, and the input image is left untouched.
		texture.SetPixels(pixels);
		texture.Apply();

		return texture;
	}

	public static string Decode(Texture2D image) {
		var pixels = image.GetPixels();
		var bits = new BitArray(32);

		//32 bits for the bit length
		for(var i=0; i<32; i++) {
			// Only an exact alpha of 1 reads as set, so the texture format must keep alpha
			// exactly.
			if(pixels[i].a == 1) {
				bits[i] = true;
			} else {
				bits[i] = false;
			}
		}

		// Encode and Decode both use BitConverter, so they share a byte order on the same machine.
		int messageLength = BitConverter.ToInt32(ToByteArray(bits),0);
		var messageAsBits = new BitArray(messageLength);

		//decoded the meessage
		for(var i=32; i<messageLength+32;i++) {
			if(pixels[i].a == 1) {
				messageAsBits[i-32] = true;
			} else {
				messageAsBits[i-32] = false;
			}
		}

		return Encoding.ASCII.GetString(ToByteArray(messageAsBits));
	}

	public static Byte[] ToByteArray(BitArray bits)
	{
		// Bits past a multiple of 8 are dropped.
		Byte[] ret = new Byte[bits.Length / 8];
		bits.CopyTo(ret, 0);
		return ret;
	}
}
