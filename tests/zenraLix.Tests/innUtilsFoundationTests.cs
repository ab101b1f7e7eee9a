using System;
using Xunit;
using zenraLix.innUtilsV2;

namespace zenraLix.Tests
{
    public class innUtilsFoundationTests
    {
        [Fact]
        public void Encrypt_ThenDecryptWithTheSameKey_GivesTheText()
        {
            string cipher = cryptography.Encrypt("4111111111111111", "property-key");

            Assert.NotEqual("4111111111111111", cipher);
            Assert.Equal("4111111111111111", cryptography.Decrypt(cipher, "property-key"));
            Assert.ThrowsAny<Exception>(() => Assert.Equal("4111111111111111", cryptography.Decrypt(cipher, "other-key")));
        }
    }
}
