// Stand-in for Unity's Texture, Texture2D and Rect: an RGBA pixel buffer that reads the engine's
// screen (blank, so black) and encodes itself as a real PNG.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		const int channels = 4;	// RGBA
		byte[] pixels;	// the texture's content, rows bottom-up as Unity counts them
		byte[] pending;	// what ReadPixels wrote, the content once Apply is called

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * channels];
		}

		// Copies the part of source that lies on the screen to (destX, destY); the screen is black.
		public void ReadPixels(Rect source, int destX, int destY) {
			pending = pending ?? (byte[])pixels.Clone();
			int x0 = (int)source.x, y0 = (int)source.y;
			for (int y = 0; y < (int)source.height; y++) {
				for (int x = 0; x < (int)source.width; x++) {
					int tx = destX + x, ty = destY + y;
					if (x0 + x < 0 || y0 + y < 0 || x0 + x >= Screen.width || y0 + y >= Screen.height
						|| tx < 0 || ty < 0 || tx >= width || ty >= height) {
						continue;
					}
					int i = (ty * width + tx) * channels;
					pending[i] = pending[i + 1] = pending[i + 2] = 0;
					pending[i + 3] = 255;
				}
			}
		}

		public void Apply() {
			if (pending != null) {
				pixels = pending;
				pending = null;
			}
		}

		public byte[] EncodeToPNG() {
			int row = width * channels;
			var image = new MemoryStream();
			using (var zlib = new ZLibStream(image, CompressionLevel.Optimal, true)) {
				for (int y = height - 1; y >= 0; y--) {	// PNG rows run top-down
					zlib.WriteByte(0);	// filter: none
					zlib.Write(pixels, y * row, row);
				}
			}
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;	// bits per channel
			header[9] = 6;	// RGBA
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", image.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteChunk(Stream png, string type, byte[] data) {
			var body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			data.CopyTo(body, 4);
			var number = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
			png.Write(number);
			png.Write(body);
			BinaryPrimitives.WriteUInt32BigEndian(number, Crc32(body));
			png.Write(number);
		}

		static uint Crc32(byte[] bytes) {
			uint crc = 0xFFFFFFFF;
			foreach (byte b in bytes) {
				crc ^= b;
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			return ~crc;
		}
	}
}
