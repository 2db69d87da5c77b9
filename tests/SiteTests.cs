/*
 * End-to-end xUnit tests that drive a running upload site over HTTP, through its upload form page,
 * its upload handler, its image page and its delete web service. Every test blocks on one shared
 * client, and parallel runs are switched off. Tests that need an image upload a solid blue bitmap
 * through the handler and read the new id back from the returned fragment. Some tests work out ids
 * or counts from earlier steps, so they only hold while the table starts empty and no other client
 * writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UploadImages.Tests
{
    // Talks to the site that ./site.sh test starts with an empty images table; each test deletes what it uploads.
    public class SiteTests
    {
        /// <summary>
        /// The base address comes from SITE_URL and falls back to a local port. The long timeout
        /// allows for slow first requests.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient
        {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/"),
            Timeout = TimeSpan.FromMinutes(5)
        };

        private static readonly Color Blue = Color.FromArgb(0, 64, 255);

        /// <summary>
        /// Encodes a bitmap filled entirely with Blue, as PNG unless another format is given, so
        /// any pixel of the source is known.
        /// </summary>
        private static byte[] BlueImage(int width, int height, ImageFormat format = null)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(Blue);
                bitmap.Save(stream, format ?? ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static ByteArrayContent BlueImageContent(int width, int height, ImageFormat format = null)
        {
            var content = new ByteArrayContent(BlueImage(width, height, format));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/png");
            return content;
        }

        /// <summary>
        /// Blocks on each async step and returns the body whatever the status code, so tests check
        /// content rather than status.
        /// </summary>
        private static string Post(string path, HttpContent content)
        {
            return Client.PostAsync(path, content).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// If the body has no "divImage" followed by digits, the captured group is empty and
        /// long.Parse throws, which fails the calling test.
        /// </summary>
        private static string Upload(int width, int height, out long id, ImageFormat format = null)
        {
            var body = Post("Upload.ashx", new MultipartFormDataContent { { BlueImageContent(width, height, format), "Filedata", "blue.png" } });
            id = long.Parse(Regex.Match(body, "divImage(\\d+)").Groups[1].Value);
            return body;
        }

        /// <summary>
        /// The id goes in unquoted as the caller writes it, so a test can pass a quoted string such
        /// as "x" as well as a number.
        /// </summary>
        private static string DeleteImage(string id)
        {
            return Post("ImagesService.asmx/DeleteImage", new StringContent("{id: " + id + "}", Encoding.UTF8, "application/json"));
        }

        private static int QueueSizeLimit(string answer)
        {
            return int.Parse(Regex.Match(answer, "queueSizeLimit(?:'|\\\\u0027),(-?\\d+)").Groups[1].Value);
        }

        private static Bitmap GetImage(long id)
        {
            var response = Client.GetAsync("GetImage.aspx?id=" + id).Result;
            // The media type is compared exactly, including the capital J.
            Assert.Equal("image/Jpeg", response.Content.Headers.ContentType.MediaType);
            return new Bitmap(new MemoryStream(response.Content.ReadAsByteArrayAsync().Result));
        }

        /// <summary>
        /// Allows each channel to differ by less than 40, because JPEG output shifts colours; for
        /// example, (10, 70, 240) still counts as Blue (0, 64, 255).
        /// </summary>
        private static void AssertColor(Color expected, Color actual)
        {
            Assert.True(Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40, expected + " != " + actual);
        }

        /// <summary>
        /// Scrapes __VIEWSTATE and __EVENTVALIDATION from a fresh GET so the postback carries them,
        /// and sends UploadButton so the button's click runs. With no file, an empty part with an
        /// empty quoted file name stands in for an unselected input.
        /// </summary>
        private static string SubmitForm(HttpContent file)
        {
            var page = Client.GetStringAsync("Default.aspx").Result;
            var form = new MultipartFormDataContent { { new StringContent("Upload"), "UploadButton" } };
            foreach (var field in new[] { "__VIEWSTATE", "__EVENTVALIDATION" })
                form.Add(new StringContent(Regex.Match(page, "id=\"" + field + "\" value=\"([^\"]*)\"").Groups[1].Value), field);
            form.Add(file ?? new ByteArrayContent(new byte[0]), "fileUploadControl", file == null ? "\"\"" : "blue.png");
            // Singleline lets .*? cross line breaks inside the label; the lazy match stops at the
            // first closing span.
            return Regex.Match(Post("Default.aspx", form), "<span id=\"StatusLabel\".*?</span>", RegexOptions.Singleline).Value;
        }

        [Fact]
        public void UploadFormStoresTheFileAndShowsItsDetails()
        {
            var status = SubmitForm(BlueImageContent(30, 30));
            Assert.Contains("color:Black", status);
            Assert.Contains("File Name: blue.png<br />File Size: " + BlueImage(30, 30).Length + " bytes <br />File Type: image/png", status);
            // The form does not reveal the new id, so a second upload through the handler supplies
            // the next id, and the form's image is taken to be one less; for example, handler id 8
            // means the form stored id 7.
            long next;
            Upload(10, 10, out next);
            using (var image = GetImage(next - 1))
                Assert.Equal(new Size(30, 30), image.Size);
            DeleteImage((next - 1).ToString());
            DeleteImage(next.ToString());
        }

        [Fact]
        public void UploadFormWithNoFileAsksForOne()
        {
            var status = SubmitForm(null);
            Assert.Contains("color:Red", status);
            Assert.Contains("Please select a file to upload!", status);
        }

        [Fact]
        public void GetImageDrawsTheWatermarkInTheMiddle()
        {
            // Runs once with PNG and once with GIF input, and checks that each comes back as JPEG
            // at the original size.
            foreach (var format in new[] { ImageFormat.Png, ImageFormat.Gif })
            {
                long id;
                Upload(100, 80, out id, format);
                using (var image = GetImage(id))
                {
                    Assert.Equal(new Size(100, 80), image.Size);
                    // The centre of a 100x80 image, (50, 40), must turn white from the watermark,
                    // while pixels near opposite corners stay blue.
                    AssertColor(Color.White, image.GetPixel(50, 40));
                    AssertColor(Blue, image.GetPixel(2, 2));
                    AssertColor(Blue, image.GetPixel(97, 77));
                }
                DeleteImage(id.ToString());
            }
        }

        [Fact]
        public void GetImageLeavesAnImageNoLargerThanTheWatermarkAlone()
        {
            long id;
            Upload(40, 20, out id);
            using (var image = GetImage(id))
                AssertColor(Blue, image.GetPixel(20, 10));
            DeleteImage(id.ToString());
        }

        [Fact]
        public void UploadAnswersTheFragmentOfTheNewImage()
        {
            long id;
            var body = Upload(50, 50, out id);
            Assert.StartsWith("<div id=\"divImage" + id + "\"", body);
            Assert.Contains("href=\"GetImage.aspx?id=" + id + "\"", body);
            Assert.Contains("$(\"#deleteImage" + id + "\").click(", body);
            Assert.Contains("url: \"ImagesService.asmx/DeleteImage\",data: \"{id: " + id + "}\"", body);
            DeleteImage(id.ToString());
        }

        [Fact]
        public void UploadWithNoFiledataAnswersNothing()
        {
            // The file goes under the field name "other" instead of Filedata, and the handler must
            // answer with an empty body.
            Assert.Equal("", Post("Upload.ashx", new MultipartFormDataContent { { BlueImageContent(5, 5), "other", "blue.png" } }));
        }

        [Fact]
        public void DeleteImageRemovesTheImageAndFadesItOut()
        {
            long id;
            Upload(50, 50, out id);
            var answer = DeleteImage(id.ToString());
            Assert.StartsWith("{\"d\":\"\\u003cscript\\u003e", answer);
            Assert.Contains("$(\\\"#divImage" + id + "\\\").fadeOut();", answer);
            // Once deleted, the image page must no longer answer with a JPEG.
            Assert.NotEqual("image/Jpeg", Client.GetAsync("GetImage.aspx?id=" + id).Result.Content.Headers.ContentType.MediaType);
        }

        [Fact]
        public void DeleteImageWithAnIdThatIsNotANumberAnswersNothing()
        {
            // Sends {id: "x"}, for which the service must answer an empty d.
            Assert.Equal("{\"d\":\"\"}", DeleteImage("\"x\""));
        }

        [Fact]
        public void QueueSizeLimitIsFiveLessTheCountAndNeverBelowZero()
        {
            var ids = new List<long>();
            var limits = new List<int>();
            // On an empty table, six uploads bring the count to 1 through 6. The limit is 5 minus
            // the count, floored at zero, so it goes 4, 3, 2, 1, 0, and then 0 where 5 - 6 = -1.
            for (var i = 0; i < 6; i++)
            {
                long id;
                limits.Add(QueueSizeLimit(Upload(5, 5, out id)));
                ids.Add(id);
            }
            // The six deletes bring the count down from 5 to 0, so the limit climbs from 0 to 5.
            foreach (var id in ids)
                limits.Add(QueueSizeLimit(DeleteImage(id.ToString())));
            Assert.Equal(new[] { 4, 3, 2, 1, 0, 0, 0, 1, 2, 3, 4, 5 }, limits);
        }
    }
}
