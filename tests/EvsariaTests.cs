/*
 * Tests of CryptoEngine: encryption gives Base64 text unlike the input, decryption restores
 * non-ASCII text, a fixed plaintext always gives the same ciphertext, and input that is not Base64
 * throws FormatException.
 */
using System;
using Evsaria;
using Xunit;

namespace Tests
{
    public class EvsariaTests
    {
        [Fact]
        public void EncryptThenDecryptGivesTheTextBack()
        {
            CryptoEngine.Encrypt("Grüße, 東京 — ok", out var cipher);
            Assert.NotEqual("Grüße, 東京 — ok", cipher);
            Convert.FromBase64String(cipher);
            CryptoEngine.Decrypt(cipher, out var plain);
            Assert.Equal("Grüße, 東京 — ok", plain);
            CryptoEngine.Encrypt("Invoice 42 paid", out var known);
            Assert.Equal("YJQySApViMhelJ35ISDv1w==", known);
        }

        [Fact]
        public void DecryptOfTextThatIsNotBase64Fails()
        {
            Assert.Throws<FormatException>(() => CryptoEngine.Decrypt("not base64!", out _));
        }
    }
}
