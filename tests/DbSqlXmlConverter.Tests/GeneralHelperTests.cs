/*
 * Checks two GeneralHelper members: the text a byte count is shown as, and the icon name picked
 * for a file extension.
 */
using DbSqlXmlConverter.helper;
using Xunit;

namespace DbSqlXmlConverter.Tests
{
    public class GeneralHelperTests
    {
        /// <summary>
        /// Units step by 1024: 1048576 is 1024², so 1.0MB; 1610612736 is 1.5 × 1024³, so 1.5GB.
        /// </summary>
        [Theory]
        [InlineData(511, "511.0Bytes")]
        [InlineData(1048576, "1.0MB")]
        [InlineData(1610612736, "1.5GB")]
        public void FileSizeTakesTheLargestUnitItRoundsToOneOf(long bytes, string size) =>
            Assert.Equal(size, new GeneralHelper().GetFileSize(bytes));

        /// <summary>
        /// .db3 fits no known group, so it gets the fallback icon.
        /// </summary>
        [Theory]
        [InlineData(".PDF", "icon_doc")]
        [InlineData(".Docx", "icon_doc")]
        [InlineData(".RAR", "icon_archive")]
        [InlineData(".Jpeg", "icon_image")]
        [InlineData(".MP4", "icon_video")]
        [InlineData(".db3", "icon_file_unknown")]
        public void FileImageFollowsTheExtensionIgnoringCase(string extension, string image) =>
            Assert.Equal(image, GeneralHelper.GetFileImage(extension));
    }
}
