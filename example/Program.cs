/*
 * Opens the PDF named by the first argument, prints its page count and each page's media and crop
 * box, passes all pages to Cpdflib.Rotate with 90, and writes the odd pages to the second argument
 * or out.pdf.
 */
using System;

var pdf = Cpdflib.FromFile(args[0]);
Console.WriteLine($"{args[0]}: {Cpdflib.Pages(pdf)} pages");
foreach (var info in Cpdflib.GetPageInfo(pdf))
    Console.WriteLine($"  media box {info.mediabox.minx} {info.mediabox.miny} {info.mediabox.maxx} {info.mediabox.maxy}, crop box {info.cropbox.minx} {info.cropbox.miny} {info.cropbox.maxx} {info.cropbox.maxy}");
Cpdflib.Rotate(pdf, Cpdflib.All(pdf), 90);
var odd = Cpdflib.SelectPages(pdf, Cpdflib.Odd(Cpdflib.All(pdf)));
var output = args.Length > 1 ? args[1] : "out.pdf";
Cpdflib.ToFile(odd, output, false, false);
Console.WriteLine($"wrote the odd pages, turned by 90 degrees, to {output} ({Cpdflib.Pages(odd)} pages)");
