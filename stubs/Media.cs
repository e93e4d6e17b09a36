// Stand-in for Unity's sound, animation and textures. Nothing is heard or drawn here: a sound prints a
// line naming its clip, as a player would hear it, and the screen reads blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public AudioClip clip;

		public void Play() {
			Console.WriteLine("[sound] play " + clip.name);
		}

		public void Pause() {
			Console.WriteLine("[sound] pause " + clip.name);
		}

		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("[sound] " + clip.name);
		}
	}

	public class Animator : Behaviour {
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) {
			parameters[name] = value;
		}

		public void SetFloat(string name, float value) {
			parameters[name] = value;
		}

		/// <summary>
		/// Empty here, whereas Unity's Animator.Play switches to the named state; only the
		/// parameters set through SetBool and SetFloat are kept.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) {
		}
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	public class Texture2D : Object {
		readonly int width, height;
		readonly byte[] rgba;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			rgba = new byte[width * height * 4];
		}

		// Nothing is rendered, so the screen reads as opaque black.
		public void ReadPixels(Rect source, int destX, int destY) {
			// Source and destination are ignored and every pixel's alpha is set to 255, whereas
			// Unity copies that screen rectangle into the texture at destX, destY.
			for (int i = 3; i < rgba.Length; i += 4) {
				rgba[i] = 255;
			}
		}

		public void Apply() {
		}

		public byte[] EncodeToPNG() {
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true)) {
				for (int y = height - 1; y >= 0; y--) {
					z.WriteByte(0);
					z.Write(rgba, y * width * 4, width * 4);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			MemoryStream header = new MemoryStream();
			header.Write(bigEndian((uint)width), 0, 4);
			header.Write(bigEndian((uint)height), 0, 4);
			header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			chunk(png, "IHDR", header.ToArray());
			chunk(png, "IDAT", pixels.ToArray());
			chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] bigEndian(uint n) {
			return new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n };
		}

		static void chunk(Stream png, string type, byte[] data) {
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) {
					crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
				}
			}
			png.Write(bigEndian((uint)data.Length), 0, 4);
			png.Write(body, 0, body.Length);
			png.Write(bigEndian(~crc), 0, 4);
		}
	}
}
