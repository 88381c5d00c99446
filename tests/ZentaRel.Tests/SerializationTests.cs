/*
 * Checks that Ts_ASStaticInfo serializes to 585 bytes, with the identifier at offset 0, first
 * names at 20 and surname at 70, and that it deserializes to a record that gives the same bytes.
 */
using Xunit;

namespace ZentaRel.Tests
{
	public class SerializationTests
	{
		[Fact]
		public void StaticInfoGoesToBytesAtItsOffsetsAndBack()
		{
			Ts_ASStaticInfo info = TestData.StaticInfo("8001015009087", "Thandi", "Mokoena");

			byte[] raw = ManagedClass.RawSerializeEx(info);

			Assert.Equal(585, raw.Length);
			Assert.Equal("8001015009087", TestData.Text(raw, 0, 20));
			Assert.Equal("Thandi", TestData.Text(raw, 20, 50));
			Assert.Equal("Mokoena", TestData.Text(raw, 70, 50));
			Ts_ASStaticInfo back = (Ts_ASStaticInfo)ManagedClass.RawDeserializeEx(raw, typeof(Ts_ASStaticInfo));
			Assert.Equal(raw, ManagedClass.RawSerializeEx(back));
			Assert.Equal(info.Surname, back.Surname);
			// A buffer one byte short gives null instead of a record.
			Assert.Null(ManagedClass.RawDeserializeEx(new byte[584], typeof(Ts_ASStaticInfo)));
		}
	}
}
