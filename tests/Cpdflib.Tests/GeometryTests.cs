/*
 * Checks page geometry operations on three.pdf, whose pages are 200 by 100. The results are
 * checked through each page's media box and the cm matrices that the operations put at the start
 * of the page content. Most tests write and reload the document first; Flips inspects it in
 * memory.
 */
using System.Linq;
using Xunit;
using static Helpers;

public class GeometryTests
{
    static double[] Box(Pdf.pdfdoc pdf, int n) => Pdf.numbers(pdf, Page(pdf, n)._mediabox);
    [Fact]
    public void ScaleFitAndShift()
    {
        var pdf = Three();
        Cpdflib.ScalePages(pdf, new[] { 1 }, 2, 3);
        // A 200×100 page fitted into 100×100 scales by 0.5 to 100×50, and is centred vertically
        // with a 25 offset, as checked below.
        Cpdflib.ScaleToFit(pdf, new[] { 2 }, 100, 100);
        // Scaling by 0.5 at the top left leaves the content 50 high on a page 100 high, so it is
        // shifted up by 50.
        Cpdflib.ScaleContents(pdf, new[] { 3 }, Cpdf.position.TopLeft(0), 0.5);
        Cpdflib.ShiftContents(pdf, new[] { 3 }, 10, -20);
        pdf = Back(pdf);
        Assert.Equal(new double[] { 0, 0, 400, 300 }, Box(pdf, 1));
        Assert.Contains("q 2 0 0 3 0 0 cm", Content(pdf, 1));
        Assert.Equal(new double[] { 0, 0, 100, 100 }, Box(pdf, 2));
        Assert.Contains("q 0.5 0 0 0.5 0 25 cm", Content(pdf, 2));
        Assert.Equal(new double[] { 0, 0, 200, 100 }, Box(pdf, 3));
        // The shift matrix comes before the scale matrix, so it is applied around the earlier
        // scaling.
        Assert.Contains("q 1 0 0 1 10 -20 cm\nq 0.5 0 0 0.5 0 50 cm", Content(pdf, 3));
    }

    [Fact]
    public void RotateAndUpright()
    {
        var pdf = Three();
        // 450 reduces to 90. Page 1 then becomes 90 - 180 = -90, which is stored as 270.
        Cpdflib.Rotate(pdf, Cpdflib.All(pdf), 450);
        Cpdflib.RotateBy(pdf, new[] { 1 }, -180);
        Cpdflib.RotateContents(pdf, new[] { 2 }, 90);
        Cpdflib.Upright(pdf, new[] { 3 });
        pdf = Back(pdf);
        Assert.Equal(new[] { 270, 90, 0 }, Pdfdoc.pages_of_pagetree(pdf).Select(p => p._rotate));
        // The matrix maps (x,y) to (y+50, 150-x), which keeps the centre (100,50) in place while
        // turning the content.
        Assert.Contains("q 0 -1 1 0 50 150 cm", Content(pdf, 2));
        Assert.Equal(new double[] { 0, 0, 100, 200 }, Box(pdf, 3));
        // The matrix maps (x,y) to (y, 200-x), which takes 200×100 content into the 100×200 box
        // and leaves rotation 0.
        Assert.Contains("q 0 -1 1 0 0 200 cm", Content(pdf, 3));
    }

    [Fact]
    public void RotateByOtherThanRightAnglesFails()
    {
        var pdf = Three();
        Assert.Throws<Cpdflib.Cpdflib_errorException>(() => Cpdflib.Rotate(pdf, new[] { 1 }, 45));
        // The failed call must leave the page unchanged.
        Assert.Equal(0, Page(pdf, 1)._rotate);
    }

    [Fact]
    public void Flips()
    {
        var pdf = Three();
        Cpdflib.Crop(pdf, new[] { 1 }, 0, 0, 50, 100);
        Cpdflib.HFlip(pdf, new[] { 1 });
        Cpdflib.VFlip(pdf, new[] { 2 });
        Assert.Contains("q -1 0 0 1 50 0 cm", Content(pdf, 1));
        // The flip mirrors the page about the 50-wide crop box, so the media box 0..200 becomes
        // -150..50.
        Assert.Equal(new double[] { -150, 0, 50, 100 }, Box(pdf, 1));
        Assert.Contains("q 1 0 0 -1 0 100 cm", Content(pdf, 2));
    }

    [Fact]
    public void CropAndMediaBox()
    {
        var pdf = Three();
        Cpdflib.Crop(pdf, new[] { 1, 2 }, 10, 20, 50, 60);
        Cpdflib.RemoveCrop(pdf, new[] { 2 });
        Cpdflib.SetMediabox(pdf, new[] { 3 }, 0, 0, 300, 400);
        var info = Cpdflib.GetPageInfo(Back(pdf));
        // The crop takes x, y, width and height, so 10,20,50,60 gives a box from (10,20) to
        // (60,80).
        Assert.Equal((10.0, 20.0, 60.0, 80.0), (info[0].cropbox.minx, info[0].cropbox.miny, info[0].cropbox.maxx, info[0].cropbox.maxy));
        // After the crop is removed, the reported crop box equals the media box.
        Assert.Equal(info[1].mediabox, info[1].cropbox);
        Assert.Equal(400.0, info[2].mediabox.maxy);
    }

    [Fact]
    public void TwoUpAndStack()
    {
        var pdf = Three();
        Cpdflib.TwoUpStack(pdf);
        pdf = Back(pdf);
        // Three pages fit onto two sheets, each 400 wide. The second page of a sheet is drawn at
        // x=200.
        Assert.Equal(2, Cpdflib.Pages(pdf));
        Assert.Equal(new double[] { 0, 0, 400, 100 }, Box(pdf, 1));
        Assert.Contains("q 1 0 0 1 200 0 cm /Up1 Do Q", Content(pdf, 1));
        Assert.Equal(new double[] { 0, 0, 400, 100 }, Box(pdf, 2));
        var up = Three();
        Cpdflib.TwoUp(up);
        Assert.Equal(new double[] { 0, 0, 200, 100 }, Box(up, 1));
        // TwoUp keeps the 200×100 sheet and halves each page, centring it vertically with a 25
        // offset.
        Assert.Contains("q 0.5 0 0 0.5 0 25 cm", Content(up, 1));
        Assert.Equal(new double[] { 0, 0, 200, 100 }, Box(up, 2));
        Assert.Contains("q 0.5 0 0 0.5 0 25 cm", Content(up, 2));
        Assert.Contains("/Up0 Do", Content(Back(up), 2));
    }

    [Fact]
    public void Padding()
    {
        var pdf = Three();
        Cpdflib.PadBefore(pdf, new[] { 1, 3 });
        Cpdflib.PadAfter(pdf, new[] { 5 });
        pdf = Back(pdf);
        Assert.Equal(6, Cpdflib.Pages(pdf));
        // Blanks go before pages 1 and 3, giving blank,1,2,blank,3. Page 3 is then at position 5,
        // so a blank follows it.
        Assert.Equal(new[] { false, true, true, false, true, false }, Enumerable.Range(1, 6).Select(n => Content(pdf, n).Contains("(Page")));
        // The padding pages take the size of the other pages.
        Assert.Equal(new double[] { 0, 0, 200, 100 }, Box(pdf, 6));
    }
}
