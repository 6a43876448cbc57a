/*
 * Exposes a procedural C# front end over the Cpdf, Pdf, Pdfread, Pdfwrite, Pdfcrypt and Pdfmarks
 * modules, covering page-range arithmetic, loading and saving, encryption, page geometry,
 * stamping, text, metadata, bookmarks, annotations and viewer settings. Most public methods
 * convert C# arrays into F# lists and call one library function inside a try block. Any exception
 * goes to error<T>, and the method returns whatever error<T> yields. Methods that change a
 * document return void: they compute a new document and pass it, with the receiving pdfdoc, to
 * update_pdf, so the pdfdoc argument is the only way the result reaches the caller. The nested
 * tagged classes and record classes carry choices and results across to C#, and the small FastFunc
 * subclasses are the closures handed to F# list functions. Saving with ToFile first sends the
 * document through nobble, which changes pages only when the shared demo flag is set.
 */
using Exception = System.Exception;
using Serializable = System.SerializableAttribute;
using IComparable = System.IComparable;
using App.Functions;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Compatibility.OCaml;
using Microsoft.FSharp.Collections;

public static partial class Cpdflib {
	/// <summary>
	/// Reads the shared Ref cell on every access, so a change to SharedValues.Demo.contents takes
	/// effect at the next nobble call.
	/// </summary>
	internal static Ref<bool> demo { get { return SharedValues.Demo; } }

	/// <summary>
	/// Returns the input unchanged unless demo.contents is true. Otherwise every page, numbered
	/// from 1 to the length of the page tree, is mapped through NobblePageMapper and the result is
	/// recompressed. For a three-page document the range passed is ilist(1, 3). Nothing here
	/// catches exceptions, so a failure surfaces in ToFile's try block.
	/// </summary>
	internal static Pdf.pdfdoc nobble(Pdf.pdfdoc pdf) {
		if (demo.contents) { return Cpdf.recompress_pdf(Cpdf.process_pages(new NobblePageMapper(pdf), pdf, Utility.ilist(1, Pdfdoc.pages_of_pagetree(pdf).Length))); }
		else { return pdf; }
	}

	/// <summary>
	/// Each of these six converters builds a Units.convert function for a fixed pair of units and
	/// applies it to x. The first argument of convert is the same constant in all six. Any
	/// exception is routed to error&lt;double&gt; instead of escaping.
	/// </summary>
	public static double PtOfCm(double x) { try { return Units.convert(0.0, Units.unit.Centimetre, Units.unit.PdfPoint).Invoke(x); } catch (Exception e) { return error<double>(e); } }
	public static double PtOfMm(double x) { try { return Units.convert(0.0, Units.unit.Millimetre, Units.unit.PdfPoint).Invoke(x); } catch (Exception e) { return error<double>(e); } }
	public static double PtOfIn(double x) { try { return Units.convert(0.0, Units.unit.Inch, Units.unit.PdfPoint).Invoke(x); } catch (Exception e) { return error<double>(e); } }
	public static double CmOfPt(double x) { try { return Units.convert(0.0, Units.unit.PdfPoint, Units.unit.Centimetre).Invoke(x); } catch (Exception e) { return error<double>(e); } }
	public static double MmOfPt(double x) { try { return Units.convert(0.0, Units.unit.PdfPoint, Units.unit.Millimetre).Invoke(x); } catch (Exception e) { return error<double>(e); } }
	public static double InOfPt(double x) { try { return Units.convert(0.0, Units.unit.PdfPoint, Units.unit.Inch).Invoke(x); } catch (Exception e) { return error<double>(e); } }

	/// <summary>
	/// Builds the page numbers between f and t, running in the direction from f to t.
	/// </summary>
	public static int[] Range(int f, int t) {
		try {
			// When f < t the list comes straight from ilist(f, t). Otherwise the bounds are
			// swapped so ilist still gets the smaller one first, and the list is then reversed:
			// Range(5, 2) yields the numbers from 2 to 5 in descending order. Equal bounds take
			// the second branch and reverse a one-element list.
			return ArrayModule.of_list<int>((f < t) ? Utility.ilist(f, t) : ListModule.rev<int>(Utility.ilist(t, f)));
		}
		catch (Exception e) { return error<int[]>(e); }
	}

	public static int[] Even(int[] r) {
		// Keeps only the numbers for which Utility.even holds and preserves their order from r.
		// The filter works on an F# list, so the array is converted in and then back out.
		try { return ArrayModule.of_list<int>(ListModule.filter<int>(new EvenPageFilter(), ArrayModule.to_list<int>(r))); }
		catch (Exception e) { return error<int[]>(e); }
	}

	public static int[] Odd(int[] r) {
		// Same as Even, except that Utility.odd is passed directly as the predicate instead of
		// through a wrapper class.
		try { return ArrayModule.of_list<int>(ListModule.filter<int>(Utility.odd, ArrayModule.to_list<int>(r))); }
		catch (Exception e) { return error<int[]>(e); }
	}

	/// <summary>
	/// Concatenates the two ranges, r first, and then removes duplicates with setify.
	/// </summary>
	public static int[] Union(int[] r, int[] a) {
		try {
			var l = ArrayModule.to_list<int>(r);
			var l_ = ArrayModule.to_list<int>(a);

			// rev_append(rev(l), l_) reverses l twice, so it equals l followed by l_. For r = [1,
			// 2] and a = [2, 3], setify receives [1, 2, 2, 3]. The order of the result is whatever
			// setify produces.
			return ArrayModule.of_list<int>(Utility.setify<int>(Microsoft.FSharp.Compatibility.List.rev_append<int>(ListModule.rev<int>(l), l_)));
		}
		catch (Exception e) { return error<int[]>(e); }
	}

	public static int[] Difference(int[] r, int[] a) {
		try {
			var l = ArrayModule.to_list<int>(r);
			var l_ = ArrayModule.to_list<int>(a);

			// setminus drops from l every number that appears in l_. Its output is reversed before
			// being turned back into an array.
			return ArrayModule.of_list<int>(ListModule.rev<int>(Utility.setminus<int>(l, l_)));
		}
		catch (Exception e) { return error<int[]>(e); }
	}

	public static int[] RemoveDuplicates(int[] r) {
		try {
			var l = ArrayModule.to_list<int>(r);

			// The list is reversed before setify, so the order of the returned numbers depends on
			// how setify treats the reversed input.
			return ArrayModule.of_list(Utility.setify(ListModule.rev(l)));
		}
		catch (Exception e) { return error<int[]>(e); }
	}

	public static Pdf.pdfdoc FromFile(string filename) {
		try {
			// Parses the whole file with pdf_of_file, passing a password option that holds an
			// empty string. Open and parse failures go to error<Pdf.pdfdoc>.
			return Pdfread.pdf_of_file(new Option<string>(""), filename);
		}
		catch (Exception e) { return error<Pdf.pdfdoc>(e); }
	}

	public static Pdf.pdfdoc FromFileLazy(string filename) {
		try {
			// Opens the file as a binary input channel and builds the document through
			// pdf_of_channel_lazy. The null first argument is F#'s compiled form of None.
			return Pdfread.pdf_of_channel_lazy(null, Pervasives.open_in_bin(filename));
		}
		catch (Exception e) { return error<Pdf.pdfdoc>(e); }
	}

	public static Pdf.pdfdoc FromFileDecrypt(string password, string filename) {
		try {
			// Same as FromFile, except that the caller's password is placed in the option.
			return Pdfread.pdf_of_file(new Option<string>(password), filename);
		}
		catch (Exception e) { return error<Pdf.pdfdoc>(e); }
	}

	/// <summary>
	/// Each paper size is a fixed value read from SharedValues on every access. ScaleToFitPaper
	/// reads a size through Paper.width and Paper.height.
	/// </summary>
	public static Paper.papersize a0portrait { get { return SharedValues.A0Portrait; } }
	public static Paper.papersize a1portrait { get { return SharedValues.A1Portrait; } }
	public static Paper.papersize a2portrait { get { return SharedValues.A2Portrait; } }
	public static Paper.papersize a3portrait { get { return SharedValues.A3Portrait; } }
	public static Paper.papersize a4portrait { get { return SharedValues.A4Portrait; } }
	public static Paper.papersize a5portrait { get { return SharedValues.A5Portrait; } }
	public static Paper.papersize a0landscape { get { return SharedValues.A0Landscape; } }
	public static Paper.papersize a1landscape { get { return SharedValues.A1Landscape; } }
	public static Paper.papersize a2landscape { get { return SharedValues.A2Landscape; } }
	public static Paper.papersize a3landscape { get { return SharedValues.A3Landscape; } }
	public static Paper.papersize a4landscape { get { return SharedValues.A4Landscape; } }
	public static Paper.papersize a5landscape { get { return SharedValues.A5Landscape; } }
	public static Paper.papersize usletterportrait { get { return SharedValues.UsLetterPortrait; } }
	public static Paper.papersize usletterlandscape { get { return SharedValues.UsLetterLandscape; } }
	public static Paper.papersize uslegalportrait { get { return SharedValues.UsLegalPortrait; } }
	public static Paper.papersize uslegallandscape { get { return SharedValues.UsLegalLandscape; } }

	public static void ToFile(Pdf.pdfdoc pdf, string filename, bool linearize, bool make_id) {
		// Writes nobble(pdf), not pdf itself, so the demo flag decides which pages reach the file.
		// The null argument is None for the encryption setting, while linearize and make_id are
		// passed straight to pdf_to_file_options.
		try { Pdfwrite.pdf_to_file_options(linearize, null, make_id, nobble(pdf), filename); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static bool IsEncrypted(Pdf.pdfdoc pdf) {
		// Asks Pdfcrypt whether the document is encrypted. Exceptions go to error<bool>.
		try { return Pdfcrypt.is_encrypted(pdf); }
		catch (Exception e) { return error<bool>(e); }
	}

	public static Pdf.pdfdoc DecryptPdfOwner(Pdf.pdfdoc pdf, string password) {
		try {
			var tmp = Pdfcrypt.decrypt_pdf_owner(password, pdf);
			// decrypt_pdf_owner returns an F# option, and None is compiled as null. A null result
			// therefore means no document came back, and it is turned into a FailureException that
			// the catch below hands to error. Otherwise the document inside Some is returned.
			if (tmp == null) throw new FailureException("decrypt_pdf_owner");
			return tmp._Some1;
		}
		catch (Exception e) { return error<Pdf.pdfdoc>(e); }
	}

	public static Pdf.pdfdoc DecryptPdf(Pdf.pdfdoc pdf, string password) {
		try {
			var tmp = Pdfcrypt.decrypt_pdf(password, pdf);
			// decrypt_pdf returns a tuple whose first item is the optional document. A null first
			// item (None) becomes a FailureException routed to error, as in DecryptPdfOwner. The
			// second item of the tuple is not read.
			if (tmp.Item1 == null) throw new FailureException("decrypt_pdf");
			return tmp.Item1._Some1;
		}
		catch (Exception e) { return error<Pdf.pdfdoc>(e); }
	}

	public static void ToFileEncrypted(Pdf.pdfdoc pdf, Pdfwrite.encryption_method encryption_method, Pdfcrypt.permission[] permissions, string owner_password, string user_password, bool linearize, bool makeid, string filename) {
		try {
			// Bundles the method, both passwords and the permissions, as a list, into one
			// Pdfwrite.encryption value. It is passed as Some to pdf_to_file_options, together
			// with the linearize and makeid flags.
			var encryption = new Pdfwrite.encryption(encryption_method, owner_password, user_password, ArrayModule.to_list<Pdfcrypt.permission>(permissions));
			Pdfwrite.pdf_to_file_options(linearize, new Option<Pdfwrite.encryption>(encryption), makeid, pdf, filename);
		}
		catch (Exception e) { error<Unit>(e); }
	}

	public static int Pages(Pdf.pdfdoc p) {
		// Counts pages by flattening the page tree into a list and taking its length, so every
		// call rebuilds that list.
		try { return ListModule.length<Pdfdoc.page>(Pdfdoc.pages_of_pagetree(p)); }
		catch (Exception e) { return error<int>(e); }
	}

	public static int[] All(Pdf.pdfdoc pdf) {
		// Returns the numbers ilist(1, Pages(pdf)) yields. GetBookmarks uses this to cover the
		// whole document.
		try { return ArrayModule.of_list<int>(Utility.ilist(1, Cpdflib.Pages(pdf))); }
		catch (Exception e) { return error<int[]>(e); }
	}

	public static Pdf.pdfdoc MergeSimple(Pdf.pdfdoc[] pdfarr) {
		// The empty check runs before the try block. GenericEqualityIntrinsic compares arrays
		// structurally, so it is true only when pdfarr has no elements. In that case the
		// FailureException goes straight to error.
		if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<Pdf.pdfdoc[]>(pdfarr, new Pdf.pdfdoc[0])) { return error<Pdf.pdfdoc>(new FailureException("merge_simple: no pdfs")); }
		else {
			try {
				var pdfl = ArrayModule.to_list<Pdf.pdfdoc>(pdfarr);

				// rev_map followed by rev is an order-preserving map. For n inputs, merge_pdfs
				// gets the names from PageNumberTextForMergeSimple over ilist(1, n), such as "1",
				// "2" and "3" for three documents. It also gets one list_all result per document,
				// in input order. The two flags that Merge exposes are fixed here to true and
				// false.
				return Cpdf.merge_pdfs<string>(true, false, ListModule.rev<string>(Microsoft.FSharp.Compatibility.List.rev_map<int, string>(new PageNumberTextForMergeSimple(), Utility.ilist(1, pdfl.Length))), pdfl, ListModule.rev<List<int>>(Microsoft.FSharp.Compatibility.List.rev_map<Pdf.pdfdoc, List<int>>(new AllPageNumbersForMergeSimple(), pdfl)));
			}
			catch (Exception e) { return error<Pdf.pdfdoc>(e); }
		}
	}

	public static Pdf.pdfdoc Merge(Pdf.pdfdoc[] pdfarr, bool retain_numbering, bool remove_duplicate_fonts) {
		// Same empty-array rule as MergeSimple, with its own message.
		if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<Pdf.pdfdoc[]>(pdfarr, new Pdf.pdfdoc[0])) { return error<Pdf.pdfdoc>(new FailureException("merge: no pdfs")); }
		else {
			try {
				var pdfl = ArrayModule.to_list<Pdf.pdfdoc>(pdfarr);

				// Differs from MergeSimple only in forwarding the caller's retain_numbering and
				// remove_duplicate_fonts instead of true and false.
				return Cpdf.merge_pdfs<string>(retain_numbering, remove_duplicate_fonts, ListModule.rev<string>(Microsoft.FSharp.Compatibility.List.rev_map<int, string>(new PageNumberTextForMerge(), Utility.ilist(1, pdfl.Length))), pdfl, ListModule.rev<List<int>>(Microsoft.FSharp.Compatibility.List.rev_map<Pdf.pdfdoc, List<int>>(new AllPageNumbersForMerge(), pdfl)));
			}
			catch (Exception e) { return error<Pdf.pdfdoc>(e); }
		}
	}

	public static Pdf.pdfdoc MergeSame(Pdf.pdfdoc[] pdfarr, bool retain_numbering, bool remove_duplicate_fonts, string[] names) {
		// The names must line up one to one with pdfarr. When the counts differ or no documents
		// are given, a FailureException is handed to error<Unit>.
		if ((pdfarr.Length != names.Length) || (pdfarr.Length == 0)) { error<Unit>(new FailureException("merge_same: incorrect array lengths")); }
		try {
			var pdfl = ArrayModule.to_list<Pdf.pdfdoc>(pdfarr);
			var namel = ArrayModule.to_list<string>(names);
			// The caller's names go to merge_pdfs unchanged, in place of generated numbers. The
			// page lists are built the same way as in Merge.
			return Cpdf.merge_pdfs<string>(retain_numbering, remove_duplicate_fonts, namel, pdfl, ListModule.rev<List<int>>(Microsoft.FSharp.Compatibility.List.rev_map<Pdf.pdfdoc, List<int>>(new AllPageNumbersForMergeSame(), pdfl)));
		}
		catch (Exception e) { return error<Pdf.pdfdoc>(e); }
	}

	public static Pdf.pdfdoc SelectPages(Pdf.pdfdoc pdf, int[] range) {
		try {
			var allpages = Pdfdoc.pages_of_pagetree(pdf);
			// Each number in range is mapped, in order, to a page object through PageSelector.
			// Repeats and reordering pass through as given: range [3, 1, 3] produces the objects
			// selected for 3, then 1, then 3.
			var pageobjs = ListModule.rev<Pdfdoc.page>(Microsoft.FSharp.Compatibility.List.rev_map<int, Pdfdoc.page>(new PageSelector(allpages), ArrayModule.to_list<int>(range)));

			// The original range list is passed alongside the selected page objects, together with
			// the source document.
			return Cpdf.pdf_of_pages(ArrayModule.to_list<int>(range), pageobjs, pdf);
		}
		catch (Exception e) { return error<Pdf.pdfdoc>(e); }
	}

	public static Pdf.pdfdoc[] SplitOnBookmarks(Pdf.pdfdoc pdf, int level) {
		// Returns the documents that split_on_bookmarks produces for the given bookmark level, as
		// an array.
		try { return ArrayModule.of_list<Pdf.pdfdoc>(Cpdf.split_on_bookmarks(pdf, level)); }
		catch (Exception e) { return error<Pdf.pdfdoc[]>(e); }
	}

	public static void ScalePages(Pdf.pdfdoc pdf, int[] range, double sx, double sy) {
		// Computes a scaled document for the pages in range and passes it, with pdf, to
		// update_pdf. The void methods below that change a document follow the same
		// compute-then-update_pdf pattern, each with the receiving document as the second
		// argument. AddText is the one exception.
		try { Cpdflib.update_pdf(Cpdf.scale_pdf(sx, sy, pdf, ArrayModule.to_list<int>(range)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void ScaleToFit(Pdf.pdfdoc pdf, int[] range, double w, double h) {
		// The fixed 1.0 and the null (None) arguments are passed to scale_to_fit_pdf ahead of the
		// target width and height. ScaleToFitPaper makes the same call.
		try { Cpdflib.update_pdf(Cpdf.scale_to_fit_pdf<Unit>(1.0, w, h, null, pdf, ArrayModule.to_list<int>(range)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void ScaleToFitPaper(Pdf.pdfdoc pdf, int[] range, Paper.papersize paper) {
		try {
			// Reads the paper's height and width and then behaves exactly like ScaleToFit with
			// those two numbers.
			var h = Paper.height(paper);
			var w = Paper.width(paper);

			Cpdflib.update_pdf(Cpdf.scale_to_fit_pdf<Unit>(1.0, w, h, null, pdf, ArrayModule.to_list<int>(range)), pdf);
		}
		catch (Exception e) { error<Unit>(e); }
	}

	public static void ScaleContents(Pdf.pdfdoc pdf, int[] range, Cpdf.position pos, double factor) {
		// pos and factor are forwarded unchanged to scale_contents, ahead of the document and the
		// page list.
		try { Cpdflib.update_pdf(Cpdf.scale_contents(pos, factor, pdf, ArrayModule.to_list<int>(range)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void ShiftContents(Pdf.pdfdoc pdf, int[] range, double dx, double dy) {
		try { Cpdflib.update_pdf(Cpdf.shift_pdf(dx, dy, pdf, ArrayModule.to_list<int>(range)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void Rotate(Pdf.pdfdoc pdf, int[] range, int angle) {
		// Rotate and RotateBy both take an integer angle but call different functions, rotate_pdf
		// and rotate_pdf_by. RotateContents takes a double and calls rotate_contents.
		try { Cpdflib.update_pdf(Cpdf.rotate_pdf(angle, pdf, ArrayModule.to_list<int>(range)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void RotateBy(Pdf.pdfdoc pdf, int[] range, int angle) {
		try { Cpdflib.update_pdf(Cpdf.rotate_pdf_by(angle, pdf, ArrayModule.to_list<int>(range)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void RotateContents(Pdf.pdfdoc pdf, int[] range, double angle) {
		try { Cpdflib.update_pdf(Cpdf.rotate_contents(angle, pdf, ArrayModule.to_list<int>(range)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void Upright(Pdf.pdfdoc pdf, int[] range) {
		// upright takes the page list before the document, the reverse of the neighbouring calls.
		// The argument order therefore has to be checked per function when editing these wrappers.
		try { Cpdflib.update_pdf(Cpdf.upright(ArrayModule.to_list<int>(range), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void HFlip(Pdf.pdfdoc pdf, int[] range) {
		try { Cpdflib.update_pdf(Cpdf.hflip_pdf(pdf, ArrayModule.to_list<int>(range)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void VFlip(Pdf.pdfdoc pdf, int[] range) {
		try { Cpdflib.update_pdf(Cpdf.vflip_pdf(pdf, ArrayModule.to_list<int>(range)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void Crop(Pdf.pdfdoc pdf, int[] range, double x, double y, double w, double h) {
		// Crop and SetMediabox pass x, y, w and h in that order to crop_pdf and set_mediabox,
		// followed by the document and then the page list.
		try { Cpdflib.update_pdf(Cpdf.crop_pdf(x, y, w, h, pdf, ArrayModule.to_list<int>(range)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void RemoveCrop(Pdf.pdfdoc pdf, int[] range) {
		try { Cpdflib.update_pdf(Cpdf.remove_cropping_pdf(pdf, ArrayModule.to_list<int>(range)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void SetMediabox(Pdf.pdfdoc pdf, int[] range, double x, double y, double w, double h) {
		try { Cpdflib.update_pdf(Cpdf.set_mediabox(x, y, w, h, pdf, ArrayModule.to_list<int>(range)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void Compress(Pdf.pdfdoc pdf) {
		// Compress and Decompress act on the whole document and take no range.
		try { Cpdflib.update_pdf(Cpdf.recompress_pdf(pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void Decompress(Pdf.pdfdoc pdf) {
		try { Cpdflib.update_pdf(Cpdf.decompress_pdf(pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void AddBookmarks(Pdf.pdfdoc pdf, Pdfmarks.bookmark[] bookmarks) {
		// The bookmarks array is converted to a list, and Pdfmarks.add_bookmarks receives it ahead
		// of the document.
		try { Cpdflib.update_pdf(Pdfmarks.add_bookmarks(ArrayModule.to_list<Pdfmarks.bookmark>(bookmarks), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void RemoveBookmarks(Pdf.pdfdoc pdf) {
		try { Cpdflib.update_pdf(Pdfmarks.remove_bookmarks(pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static Pdfmarks.bookmark[] GetBookmarks(Pdf.pdfdoc pdf) {
		// Lists parsed bookmarks across every page number from All(pdf), with false as the first
		// argument to list_bookmarks_parsed.
		try { return ArrayModule.of_list<Pdfmarks.bookmark>(Cpdf.list_bookmarks_parsed(false, ArrayModule.to_list<int>(Cpdflib.All(pdf)), pdf)); }
		catch (Exception e) { return error<Pdfmarks.bookmark[]>(e); }
	}

	/// <summary>
	/// Maps each transition tag to the name Cpdf.presentation receives. NoTransition, or any tag
	/// outside the six named cases, gives null, which is None, so no transition name is sent.
	/// </summary>
	internal static Option<string> string_option_of_transition(transition _arg1) {
		switch (_arg1.Tag) {
			case transition.tag_Split: { return new Option<string>("Split"); }
			case transition.tag_Blinds: { return new Option<string>("Blinds"); }
			case transition.tag_Box: { return new Option<string>("Box"); }
			case transition.tag_Wipe: { return new Option<string>("Wipe"); }
			case transition.tag_Dissolve: { return new Option<string>("Dissolve"); }
			case transition.tag_Glitter: { return new Option<string>("Glitter"); }
			default: { return null; }
		}
	}

	public static void AddPresentation(Pdf.pdfdoc pdf, int[] range, transition transition, double duration, bool vertical, bool outward, int direction, double effect_duration) {
		try {
			// A negative duration becomes None, so -1.0 sends no duration, while 0.0 and 2.5 are
			// sent as Some. The remaining arguments are forwarded unchanged, with the page list
			// first and the document last.
			Option<double> duration_1 = (duration < 0.0) ? null : new Option<double>(duration);
			var transition_1 = string_option_of_transition(transition);

			Cpdflib.update_pdf(Cpdf.presentation(ArrayModule.to_list<int>(range), transition_1, duration_1, vertical, outward, direction, effect_duration, pdf), pdf);
		}
		catch (Exception e) { error<Unit>(e); }
	}

	public static void StampOn(Pdf.pdfdoc source_pdf, Pdf.pdfdoc in_pdf, int[] range) {
		// StampOn and StampUnder differ only in the boolean passed first to Cpdf.stamp: true here,
		// false in StampUnder. in_pdf, not source_pdf, is the document given to update_pdf.
		try { Cpdflib.update_pdf(Cpdf.stamp(true, ArrayModule.to_list<int>(range), source_pdf, in_pdf), in_pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void StampUnder(Pdf.pdfdoc source_pdf, Pdf.pdfdoc in_pdf, int[] range) {
		try { Cpdflib.update_pdf(Cpdf.stamp(false, ArrayModule.to_list<int>(range), source_pdf, in_pdf), in_pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static Pdf.pdfdoc CombinePages(Pdf.pdfdoc over_pdf, Pdf.pdfdoc under_pdf) {
		// The parameters are swapped in the call, so under_pdf goes first and over_pdf second. The
		// combined document is returned rather than written into either input.
		try { return Cpdf.combine_pages(under_pdf, over_pdf); }
		catch (Exception e) { return error<Pdf.pdfdoc>(e); }
	}

	/// <summary>
	/// Fixed colors read from SharedValues. AddText uses a color only through its r, g and b
	/// components.
	/// </summary>
	public static color White { get { return SharedValues.White; } }
	public static color Black { get { return SharedValues.Black; } }
	public static color Red { get { return SharedValues.Red; } }
	public static color Green { get { return SharedValues.Green; } }
	public static color Blue { get { return SharedValues.Blue; } }

	public static void AddText(Pdf.pdfdoc pdf, int[] range, string text, Cpdf.position position, double linespacing, int bates, Pdftext.standard_font font, double fontsize, color color, bool shorterside, bool underneath, bool cropbox) {
		try {
			// The font is passed in two forms: its name from string_of_standard_font and the value
			// itself wrapped as Some.
			var standard_font = Pdftext.string_of_standard_font(font);

			// The first three arguments and Cpdf.orientation.Horizontal are fixed. The caller's
			// options follow in the order addtexts expects, with the color split into its r, g and
			// b components.
			var result = Cpdf.addtexts(1.0, false, false, standard_font, new Option<Pdftext.standard_font>(font), bates, color.r, color.g, color.b, position, linespacing, fontsize, shorterside, underneath, text, ArrayModule.to_list<int>(range), Cpdf.orientation.Horizontal, cropbox, pdf);
			// Instead of calling update_pdf, this copies the root, the object table and the
			// trailer dictionary of the result onto pdf, so later calls on pdf see the added text.
			pdf.root = result._root;
			pdf.objects = result._objects;
			pdf.trailerdict = result._trailerdict;
		}
		catch (Exception e) { error<Unit>(e); }
	}

	public static void TwoUp(Pdf.pdfdoc pdf) {
		// TwoUp and TwoUpStack take the whole document and no range.
		try { Cpdflib.update_pdf(Cpdf.twoup(pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void TwoUpStack(Pdf.pdfdoc pdf) {
		try { Cpdflib.update_pdf(Cpdf.twoup_stack(pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void PadBefore(Pdf.pdfdoc pdf, int[] range) {
		// PadBefore and PadAfter pass the page list first and call padbefore and padafter
		// respectively.
		try { Cpdflib.update_pdf(Cpdf.padbefore(ArrayModule.to_list<int>(range), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void PadAfter(Pdf.pdfdoc pdf, int[] range) {
		try { Cpdflib.update_pdf(Cpdf.padafter(ArrayModule.to_list<int>(range), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static annotation[] ListAnnotations(Pdf.pdfdoc pdf) {
		// Each (page, content) pair from get_annotations becomes an annotation through
		// AnnotationMapper. List order is kept because rev_map is followed by rev.
		try { return ArrayModule.of_list<annotation>(ListModule.rev<annotation>(Microsoft.FSharp.Compatibility.List.rev_map<Tuple<int, string>, annotation>(new AnnotationMapper(), Cpdf.get_annotations(pdf)))); }
		catch (Exception e) { return error<annotation[]>(e); }
	}

	public static void CopyAnnotations(Pdf.pdfdoc from_pdf, Pdf.pdfdoc to_pdf, int[] range) {
		// copy_annotations receives the range, then from_pdf, then to_pdf. Only to_pdf receives
		// the result through update_pdf.
		try { Cpdflib.update_pdf(Cpdf.copy_annotations(ArrayModule.to_list<int>(range), from_pdf, to_pdf), to_pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void RemoveAnnotations(Pdf.pdfdoc pdf, int[] range) {
		try { Cpdflib.update_pdf(Cpdf.remove_annotations(ArrayModule.to_list<int>(range), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static font_info[] ListFonts(Pdf.pdfdoc pdf) {
		// Each five-item tuple from list_fonts becomes one font_info through FontInfoMapper, in
		// list order.
		try { return ArrayModule.of_list<font_info>(ListModule.rev<font_info>(Microsoft.FSharp.Compatibility.List.rev_map<Tuple<int, string, string, string, string>, font_info>(new FontInfoMapper(), Cpdf.list_fonts(pdf)))); }
		catch (Exception e) { return error<font_info[]>(e); }
	}

	public static string GetTitle(Pdf.pdfdoc pdf) {
		// Every Get* info accessor builds get_info(true, pdf), which yields a function, and
		// applies it to one info dictionary key. GetModificationDate uses "/ModDate", not
		// "/ModificationDate".
		try { return Cpdf.get_info(true, pdf).Invoke("/Title"); }
		catch (Exception e) { return error<string>(e); }
	}

	public static string GetAuthor(Pdf.pdfdoc pdf) {
		try { return Cpdf.get_info(true, pdf).Invoke("/Author"); }
		catch (Exception e) { return error<string>(e); }
	}

	public static string GetCreator(Pdf.pdfdoc pdf) {
		try { return Cpdf.get_info(true, pdf).Invoke("/Creator"); }
		catch (Exception e) { return error<string>(e); }
	}

	public static string GetProducer(Pdf.pdfdoc pdf) {
		try { return Cpdf.get_info(true, pdf).Invoke("/Producer"); }
		catch (Exception e) { return error<string>(e); }
	}

	public static string GetSubject(Pdf.pdfdoc pdf) {
		try { return Cpdf.get_info(true, pdf).Invoke("/Subject"); }
		catch (Exception e) { return error<string>(e); }
	}

	public static string GetKeywords(Pdf.pdfdoc pdf) {
		try { return Cpdf.get_info(true, pdf).Invoke("/Keywords"); }
		catch (Exception e) { return error<string>(e); }
	}

	public static string GetCreationDate(Pdf.pdfdoc pdf) {
		try { return Cpdf.get_info(true, pdf).Invoke("/CreationDate"); }
		catch (Exception e) { return error<string>(e); }
	}

	public static string GetModificationDate(Pdf.pdfdoc pdf) {
		try { return Cpdf.get_info(true, pdf).Invoke("/ModDate"); }
		catch (Exception e) { return error<string>(e); }
	}

	public static void SetTitle(Pdf.pdfdoc pdf, string title) {
		// Each Set* info method passes a (key, value, integer) tuple to set_pdf_info. The integer
		// depends on the key: Title, Subject and Keywords pass 1; Author, Creator, Producer and
		// both dates pass 0; the Trapped methods pass 3. Keep each integer with its key when
		// editing.
		try { Cpdflib.update_pdf(Cpdf.set_pdf_info(new Tuple<string, Pdf.pdfobject, int>("/Title", new Pdf.pdfobject._String(title), 1), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void SetAuthor(Pdf.pdfdoc pdf, string author) {
		try { Cpdflib.update_pdf(Cpdf.set_pdf_info(new Tuple<string, Pdf.pdfobject, int>("/Author", new Pdf.pdfobject._String(author), 0), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void SetSubject(Pdf.pdfdoc pdf, string subject) {
		try { Cpdflib.update_pdf(Cpdf.set_pdf_info(new Tuple<string, Pdf.pdfobject, int>("/Subject", new Pdf.pdfobject._String(subject), 1), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void SetKeywords(Pdf.pdfdoc pdf, string keywords) {
		try { Cpdflib.update_pdf(Cpdf.set_pdf_info(new Tuple<string, Pdf.pdfobject, int>("/Keywords", new Pdf.pdfobject._String(keywords), 1), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void SetCreator(Pdf.pdfdoc pdf, string creator) {
		try { Cpdflib.update_pdf(Cpdf.set_pdf_info(new Tuple<string, Pdf.pdfobject, int>("/Creator", new Pdf.pdfobject._String(creator), 0), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void SetProducer(Pdf.pdfdoc pdf, string producer) {
		try { Cpdflib.update_pdf(Cpdf.set_pdf_info(new Tuple<string, Pdf.pdfobject, int>("/Producer", new Pdf.pdfobject._String(producer), 0), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void SetCreationDate(Pdf.pdfdoc pdf, string date) {
		// The given date text goes through Cpdf.expand_date before being stored as a PDF string.
		// SetModificationDate does the same for /ModDate.
		try { Cpdflib.update_pdf(Cpdf.set_pdf_info(new Tuple<string, Pdf.pdfobject, int>("/CreationDate", new Pdf.pdfobject._String(Cpdf.expand_date(date)), 0), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void SetModificationDate(Pdf.pdfdoc pdf, string date) {
		try { Cpdflib.update_pdf(Cpdf.set_pdf_info(new Tuple<string, Pdf.pdfobject, int>("/ModDate", new Pdf.pdfobject._String(Cpdf.expand_date(date)), 0), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void MarkTrapped(Pdf.pdfdoc pdf) {
		// MarkTrapped and MarkUntrapped store a PDF boolean, not a string, under /Trapped.
		try { Cpdflib.update_pdf(Cpdf.set_pdf_info(new Tuple<string, Pdf.pdfobject, int>("/Trapped", new Pdf.pdfobject._Boolean(true), 3), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void MarkUntrapped(Pdf.pdfdoc pdf) {
		try { Cpdflib.update_pdf(Cpdf.set_pdf_info(new Tuple<string, Pdf.pdfobject, int>("/Trapped", new Pdf.pdfobject._Boolean(false), 3), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static page_info[] GetPageInfo(Pdf.pdfdoc pdf) {
		// Builds one page_info per page of the page tree through PageInfoMapper, which needs pdf
		// to look up each crop box. The output keeps page tree order.
		try { return ArrayModule.of_list<page_info>(ListModule.rev<page_info>(Microsoft.FSharp.Compatibility.List.rev_map<Pdfdoc.page, page_info>(new PageInfoMapper(pdf), Pdfdoc.pages_of_pagetree(pdf)))); }
		catch (Exception e) { return error<page_info[]>(e); }
	}

	/// <summary>
	/// Maps each layout tag to the name passed to set_page_layout. The default branch covers
	/// TwoPageRight and also any tag outside 0 to 5, since the layout constructor accepts any int.
	/// </summary>
	internal static string string_of_layout(layout _arg1) {
		switch (_arg1.Tag) {
			case layout.tag_SinglePage: { return "SinglePage"; }
			case layout.tag_OneColumn: { return "OneColumn"; }
			case layout.tag_TwoColumnLeft: { return "TwoColumnLeft"; }
			case layout.tag_TwoColumnRight: { return "TwoColumnRight"; }
			case layout.tag_TwoPageLeft: { return "TwoPageLeft"; }
			default: { return "TwoPageRight"; }
		}
	}

	public static void SetPageLayout(Pdf.pdfdoc pdf, layout layout) {
		try { Cpdflib.update_pdf(Cpdf.set_page_layout(pdf, Cpdflib.string_of_layout(layout)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	/// <summary>
	/// Same shape as string_of_layout. UseAttachments is the default branch, so any unlisted tag
	/// also yields it.
	/// </summary>
	internal static string string_of_mode(pagemode _arg1) {
		switch (_arg1.Tag) {
			case pagemode.tag_UseNone: { return "UseNone"; }
			case pagemode.tag_UseOutlines: { return "UseOutlines"; }
			case pagemode.tag_UseThumbs: { return "UseThumbs"; }
			case pagemode.tag_FullScreen: { return "FullScreen"; }
			case pagemode.tag_UseOC: { return "UseOC"; }
			default: { return "UseAttachments"; }
		}
	}

	public static void SetPageMode(Pdf.pdfdoc pdf, pagemode mode) {
		try { Cpdflib.update_pdf(Cpdf.set_page_mode(pdf, Cpdflib.string_of_mode(mode)), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void HideToolbar(Pdf.pdfdoc pdf, bool b) {
		// Each viewer preference setter passes a (key, boolean, 0) tuple to set_viewer_preference,
		// and only the key differs. HideWindowUi writes /HideWindowUI.
		try { Cpdflib.update_pdf(Cpdf.set_viewer_preference(new Tuple<string, Pdf.pdfobject, int>("/HideToolbar", new Pdf.pdfobject._Boolean(b), 0), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void HideMenubar(Pdf.pdfdoc pdf, bool b) {
		try { Cpdflib.update_pdf(Cpdf.set_viewer_preference(new Tuple<string, Pdf.pdfobject, int>("/HideMenubar", new Pdf.pdfobject._Boolean(b), 0), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void HideWindowUi(Pdf.pdfdoc pdf, bool b) {
		try { Cpdflib.update_pdf(Cpdf.set_viewer_preference(new Tuple<string, Pdf.pdfobject, int>("/HideWindowUI", new Pdf.pdfobject._Boolean(b), 0), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void FitWindow(Pdf.pdfdoc pdf, bool b) {
		try { Cpdflib.update_pdf(Cpdf.set_viewer_preference(new Tuple<string, Pdf.pdfobject, int>("/FitWindow", new Pdf.pdfobject._Boolean(b), 0), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void CenterWindow(Pdf.pdfdoc pdf, bool b) {
		try { Cpdflib.update_pdf(Cpdf.set_viewer_preference(new Tuple<string, Pdf.pdfobject, int>("/CenterWindow", new Pdf.pdfobject._Boolean(b), 0), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void DisplayDocTitle(Pdf.pdfdoc pdf, bool b) {
		try { Cpdflib.update_pdf(Cpdf.set_viewer_preference(new Tuple<string, Pdf.pdfobject, int>("/DisplayDocTitle", new Pdf.pdfobject._Boolean(b), 0), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void SetMetadataFromFile(Pdf.pdfdoc pdf, string filename) {
		// Reads the metadata from the named file through set_metadata, with false as its first
		// argument.
		try { Cpdflib.update_pdf(Cpdf.set_metadata(false, filename, pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	/// <summary>
	/// Copies b into a new array of the same length, one byte at a time through Utility.sset. For
	/// an empty input stepj is -1, so the loop body never runs and an empty array is returned.
	/// </summary>
	internal static byte[] bytestream_of_bytearray(byte[] b) {
		var a = new byte[b.Length];
		for (int x = 0, stepj = a.Length - 1; x <= stepj; x += 1) { Utility.sset(a, x, b[x]); }

		return a;
	}

	/// <summary>
	/// A plain element-by-element copy, so the caller gets a new array rather than the one
	/// get_metadata returned.
	/// </summary>
	internal static byte[] bytearray_of_bytestream(byte[] b) {
		var a = new byte[b.Length];
		for (int x = 0, stepj = a.Length - 1; x <= stepj; x += 1) { a[x] = b[x]; }

		return a;
	}

	public static void SetMetadataFromByteArray(Pdf.pdfdoc pdf, byte[] bytes) {
		// The bytes are copied before set_metadata_from_bytestream sees them, so later changes to
		// the caller's array do not reach the call.
		try { Cpdflib.update_pdf(Cpdf.set_metadata_from_bytestream(false, bytestream_of_bytearray(bytes), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static byte[] GetMetadata(Pdf.pdfdoc pdf) {
		try { return bytearray_of_bytestream(Cpdf.get_metadata(pdf)); }
		catch (Exception e) { return error<byte[]>(e); }
	}

	public static void RemoveMetadata(Pdf.pdfdoc pdf) {
		try { Cpdflib.update_pdf(Cpdf.remove_metadata(pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void AttachFile(string filename, Pdf.pdfdoc pdf) {
		try {
			Cpdflib.update_pdf(Cpdf.attach_file(false, pdf, filename), pdf);
			// Standard output is flushed after update_pdf, so anything written to it during the
			// attach is pushed out before the method returns.
			Pervasives.flush(Operators.stdout);
		}
		catch (Exception e) { error<Unit>(e); }
	}

	public static void RemoveAttachedFiles(Pdf.pdfdoc pdf) {
		try { Cpdflib.update_pdf(Cpdf.remove_attached_files(pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void Draft(Pdf.pdfdoc pdf, int[] range, bool boxes) {
		// boxes goes first to Cpdf.draft, ahead of the page list.
		try { Cpdflib.update_pdf(Cpdf.draft(boxes, ArrayModule.to_list<int>(range), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void BlackText(Pdf.pdfdoc pdf, int[] range) {
		try { Cpdflib.update_pdf(Cpdf.blacktext(ArrayModule.to_list<int>(range), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void BlackLines(Pdf.pdfdoc pdf, int[] range) {
		try { Cpdflib.update_pdf(Cpdf.blacklines(ArrayModule.to_list<int>(range), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void BlackFills(Pdf.pdfdoc pdf, int[] range) {
		try { Cpdflib.update_pdf(Cpdf.blackfills(ArrayModule.to_list<int>(range), pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void ThinLines(Pdf.pdfdoc pdf, int[] range, double thickness) {
		// thickness sits between the page list and the document in the thinlines call.
		try { Cpdflib.update_pdf(Cpdf.thinlines(ArrayModule.to_list<int>(range), thickness, pdf), pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	public static void CopyId(Pdf.pdfdoc from_pdf, Pdf.pdfdoc to_pdf) {
		// copy_id gets a fixed false, then from_pdf, then to_pdf. Only to_pdf is passed to
		// update_pdf.
		try { Cpdflib.update_pdf(Cpdf.copy_id(false, from_pdf, to_pdf), to_pdf); }
		catch (Exception e) { error<Unit>(e); }
	}

	/// <summary>
	/// Structural hash helper for string fields. A null string hashes to 0 without using budget; a
	/// non-null string takes one unit of nodesRemaining and returns its GetHashCode.
	/// </summary>
	private static int HashString(string value, ref int nodesRemaining) {
		if (value == null) return 0;
		--nodesRemaining;
		return value.GetHashCode();
	}

	/// <summary>
	/// Orders doubles for the record CompareTo methods. Ordinary values return -1, 1 or 0 from the
	/// three tests. Only when none of them holds, which happens when x or y is NaN, does the F#
	/// generic comparison decide.
	/// </summary>
	private static int CompareFloat(double x, double y) {
		if (x < y) return -1;
		if (x > y) return 1;
		if (x == y) return 0;
		return LanguagePrimitives.HashCompare.GenericComparisonIntrinsicBiModal<double>(x, y);
	}

	/// <summary>
	/// Tagged type for the page mode sent through string_of_mode to set_page_mode: six constant
	/// tags, each with one shared instance. The public constructor accepts any int, so equality,
	/// ordering and hashing all go by tag rather than by reference; an instance built with tag 3
	/// equals FullScreen.
	/// </summary>
	[Serializable]
	public class pagemode : IComparable, IStructuralHash {
		public int tag;
		public const int tag_UseNone = 0;
		public const int tag_UseOutlines = 1;
		public const int tag_UseThumbs = 2;
		public const int tag_FullScreen = 3;
		public const int tag_UseOC = 4;
		public const int tag_UseAttachments = 5;
		internal static readonly pagemode UseNone_uniq = new pagemode(tag_UseNone);
		internal static readonly pagemode UseOutlines_uniq = new pagemode(tag_UseOutlines);
		internal static readonly pagemode UseThumbs_uniq = new pagemode(tag_UseThumbs);
		internal static readonly pagemode FullScreen_uniq = new pagemode(tag_FullScreen);
		internal static readonly pagemode UseOC_uniq = new pagemode(tag_UseOC);
		internal static readonly pagemode UseAttachments_uniq = new pagemode(tag_UseAttachments);

		public pagemode(int tag) { this.tag = tag; }

		public int Tag { get { return this.tag; } }

		public static pagemode UseNone { get { return UseNone_uniq; } }
		public static pagemode UseOutlines { get { return UseOutlines_uniq; } }
		public static pagemode UseThumbs { get { return UseThumbs_uniq; } }
		public static pagemode FullScreen { get { return FullScreen_uniq; } }
		public static pagemode UseOC { get { return UseOC_uniq; } }
		public static pagemode UseAttachments { get { return UseAttachments_uniq; } }

		public bool IsUseNone() { return this.tag == tag_UseNone; }
		public bool IsUseOutlines() { return this.tag == tag_UseOutlines; }
		public bool IsUseThumbs() { return this.tag == tag_UseThumbs; }
		public bool IsFullScreen() { return this.tag == tag_FullScreen; }
		public bool IsUseOC() { return this.tag == tag_UseOC; }
		public bool IsUseAttachments() { return this.tag == tag_UseAttachments; }

		/// <summary>
		/// Casts obj to pagemode, so an object of another type makes the cast throw
		/// InvalidCastException. A null obj reaches the typed overload, which returns 1.
		/// </summary>
		public virtual int CompareTo(object obj) { return this.CompareTo((pagemode)obj); }
		public override int GetHashCode() {
			// The structural hash starts with a budget of 18 nodes. This type uses only one of
			// them.
			int num = 18;
			return this.GetStructuralHashCode(ref num);
		}
		public int GetStructuralHashCode(ref int nodesRemaining) {
			--nodesRemaining;
			// A tag from 0 to 5 is its own hash. Any other tag hashes to 0, the same as UseNone.
			return (this.tag >= tag_UseNone && this.tag <= tag_UseAttachments) ? this.tag : 0;
		}
		/// <summary>
		/// A null argument sorts after this instance. Otherwise the tag difference orders the
		/// cases: UseThumbs (2) against UseOutlines (1) gives 1.
		/// </summary>
		public int CompareTo(pagemode obj) {
			if (obj == null) return 1;
			if (this.tag == obj.tag) return 0;
			return this.tag - obj.tag;
		}
		internal bool Equals(pagemode obj) {
			if (obj == null) return false;
			return this.tag == obj.tag;
		}
		/// <summary>
		/// Only another pagemode can be equal; a different type or null fails the is test.
		/// </summary>
		public sealed override bool Equals(object obj) {
			if (!(obj is pagemode)) return false;
			return Equals((pagemode)obj);
		}
	}

	/// <summary>
	/// Tagged type for the page layout sent through string_of_layout to set_page_layout. It mirrors
	/// pagemode, with tags from SinglePage 0 to TwoPageRight 5, and takes equality, order and hash
	/// from the tag.
	/// </summary>
	[Serializable]
	public class layout : IComparable, IStructuralHash {
		public int tag;
		public const int tag_SinglePage = 0;
		public const int tag_OneColumn = 1;
		public const int tag_TwoColumnLeft = 2;
		public const int tag_TwoColumnRight = 3;
		public const int tag_TwoPageLeft = 4;
		public const int tag_TwoPageRight = 5;
		internal static readonly layout SinglePage_uniq = new layout(tag_SinglePage);
		internal static readonly layout OneColumn_uniq = new layout(tag_OneColumn);
		internal static readonly layout TwoColumnLeft_uniq = new layout(tag_TwoColumnLeft);
		internal static readonly layout TwoColumnRight_uniq = new layout(tag_TwoColumnRight);
		internal static readonly layout TwoPageLeft_uniq = new layout(tag_TwoPageLeft);
		internal static readonly layout TwoPageRight_uniq = new layout(tag_TwoPageRight);

		public layout(int tag) { this.tag = tag; }

		public int Tag { get { return this.tag; } }

		public static layout SinglePage { get { return SinglePage_uniq; } }
		public static layout OneColumn { get { return OneColumn_uniq; } }
		public static layout TwoColumnLeft { get { return TwoColumnLeft_uniq; } }
		public static layout TwoColumnRight { get { return TwoColumnRight_uniq; } }
		public static layout TwoPageLeft { get { return TwoPageLeft_uniq; } }
		public static layout TwoPageRight { get { return TwoPageRight_uniq; } }

		public bool IsSinglePage() { return this.tag == tag_SinglePage; }
		public bool IsOneColumn() { return this.tag == tag_OneColumn; }
		public bool IsTwoColumnLeft() { return this.tag == tag_TwoColumnLeft; }
		public bool IsTwoColumnRight() { return this.tag == tag_TwoColumnRight; }
		public bool IsTwoPageLeft() { return this.tag == tag_TwoPageLeft; }
		public bool IsTwoPageRight() { return this.tag == tag_TwoPageRight; }

		public virtual int CompareTo(object obj) { return this.CompareTo((layout)obj); }
		public override int GetHashCode() {
			int num = 18;
			return this.GetStructuralHashCode(ref num);
		}
		public int GetStructuralHashCode(ref int nodesRemaining) {
			--nodesRemaining;
			// Tags outside 0 to 5 hash to 0 and collide with SinglePage.
			return (this.tag >= tag_SinglePage && this.tag <= tag_TwoPageRight) ? this.tag : 0;
		}
		public int CompareTo(layout obj) {
			if (obj == null) return 1;
			if (this.tag == obj.tag) return 0;
			return this.tag - obj.tag;
		}
		internal bool Equals(layout obj) {
			if (obj == null) return false;
			return this.tag == obj.tag;
		}
		public sealed override bool Equals(object obj) {
			if (!(obj is layout)) return false;
			return Equals((layout)obj);
		}
	}

	/// <summary>
	/// Closure that GetPageInfo uses to turn one page-tree page into a page_info. It holds the
	/// document so the /CropBox entry in the page's remaining dictionary can be looked up directly.
	/// </summary>
	[Serializable]
	internal class PageInfoMapper : FastFunc<Pdfdoc.page, page_info> {
		public Pdf.pdfdoc pdf;

		internal PageInfoMapper(Pdf.pdfdoc pdf) { this.pdf = pdf; }

		public override page_info Invoke(Pdfdoc.page _arg1) {
			// The media box falls back to four zeros when the page's media box is not a
			// four-element array.
			var mediabox = FourNumbers(_arg1._mediabox, new Tuple<double, double, double, double>(0.0, 0.0, 0.0, 0.0));
			var mediaboxminx = mediabox.Item1;
			var mediaboxminy = mediabox.Item2;
			var mediaboxmaxx = mediabox.Item3;
			var mediaboxmaxy = mediabox.Item4;
			var cropbox = Pdf.lookup_direct(pdf, "/CropBox", _arg1._rest);
			// The crop box falls back to the media box numbers, both when the entry is absent
			// (null, the compiled None) and when it is not a four-element array.
			var cropbox_1 = FourNumbers(cropbox != null ? cropbox._Some1 : null, new Tuple<double, double, double, double>(mediaboxminx, mediaboxminy, mediaboxmaxx, mediaboxmaxy));
			var cropboxminx = cropbox_1.Item1;
			var cropboxminy = cropbox_1.Item2;
			var cropboxmaxx = cropbox_1.Item3;
			var cropboxmaxy = cropbox_1.Item4;

			// The numbers arrive as minx, miny, maxx, maxy and are reordered for the box
			// constructor. A /MediaBox of [0 0 612 792] gives minx 0, maxx 612, miny 0, maxy 792.
			return new page_info(new box(mediaboxminx, mediaboxmaxx, mediaboxminy, mediaboxmaxy), new box(cropboxminx, cropboxmaxx, cropboxminy, cropboxmaxy));
		}

		/// <summary>
		/// Accepts only a PDF array of exactly four elements. It walks four cons cells, requires
		/// the tail after the fourth to be empty, and converts each element with Pdf.getnum. A null
		/// object, a non-array, or an array of three or five items returns fallback unchanged.
		/// </summary>
		private static Tuple<double, double, double, double> FourNumbers(Pdf.pdfobject obj, Tuple<double, double, double, double> fallback) {
			var array = obj as Pdf.pdfobject._Array;
			if (array != null) {
				var first = array._Array1 as List<Pdf.pdfobject>._Cons;
				var second = (first != null) ? first.__Tail as List<Pdf.pdfobject>._Cons : null;
				var third = (second != null) ? second.__Tail as List<Pdf.pdfobject>._Cons : null;
				var fourth = (third != null) ? third.__Tail as List<Pdf.pdfobject>._Cons : null;
				if (fourth != null && fourth.__Tail is List<Pdf.pdfobject>._Empty) {
					return new Tuple<double, double, double, double>(Pdf.getnum(first.__Head), Pdf.getnum(second.__Head), Pdf.getnum(third.__Head), Pdf.getnum(fourth.__Head));
				}
			}
			return fallback;
		}
	}

	/// <summary>
	/// Result record for one page, holding its media box and its crop box. CompareTo and Equals go
	/// by media box first and then crop box. Both read fields of obj without a null test, so obj
	/// must not be null.
	/// </summary>
	[Serializable]
	public sealed class page_info : IComparable, IStructuralHash {
		internal box _mediabox;

		internal box _cropbox;

		public int CompareTo(object obj) { return this.CompareTo((page_info)obj); }
		public override int GetHashCode() {
			int num = 18;
			return this.GetStructuralHashCode(ref num);
		}

		public page_info(box _mediabox, box _cropbox) {
			this._mediabox = _mediabox;
			this._cropbox = _cropbox;
		}
		public box mediabox { get { return this._mediabox; } }
		public box cropbox { get { return this._cropbox; } }
		/// <summary>
		/// Mixes in the cropbox hash, then the mediabox hash. Each step adds a fixed constant, the
		/// part's hash, and the running value shifted left by 6 plus shifted right by 2. On the
		/// first step num is 0, so it becomes the constant plus the crop box hash. The budget drops
		/// here and inside each box, and num is returned early once it reaches 0.
		/// </summary>
		public int GetStructuralHashCode(ref int nodesRemaining) {
			var num = 0; --nodesRemaining;

			if (nodesRemaining == 0) return num;
			num = -1640531527 + this._cropbox.GetStructuralHashCode(ref nodesRemaining) + ((num << 6) + (num >> 2));

			if (nodesRemaining == 0) return num;
			num = -1640531527 + this._mediabox.GetStructuralHashCode(ref nodesRemaining) + ((num << 6) + (num >> 2));

			return num;
		}
		public int CompareTo(page_info obj) {
			var r1 = this._mediabox.CompareTo(obj._mediabox);

			if (r1 < 0) return r1;
			if (r1 > 0) return r1;

			return this._cropbox.CompareTo(obj._cropbox);
		}
		internal bool Equals(page_info obj) {
			if (this._mediabox.Equals(obj._mediabox)) return this._cropbox.Equals(obj._cropbox);
			return false;
		}
		public sealed override bool Equals(object obj) {
			if (!(obj is page_info)) return false;
			return Equals((page_info)obj);
		}
	}

	/// <summary>
	/// Rectangle whose fields, constructor parameters and comparison all run in min-x, max-x,
	/// min-y, max-y order. A PDF rectangle array runs minx, miny, maxx, maxy, which is why
	/// PageInfoMapper reorders its numbers.
	/// </summary>
	[Serializable]
	public sealed class box : IComparable, IStructuralHash {
		internal double _minx;

		internal double _maxx;

		internal double _miny;

		internal double _maxy;

		public int CompareTo(object obj) { return this.CompareTo((box)obj); }
		public override int GetHashCode() {
			int num = 18;
			return this.GetStructuralHashCode(ref num);
		}

		public box(double _minx, double _maxx, double _miny, double _maxy) {
			this._minx = _minx;
			this._maxx = _maxx;
			this._miny = _miny;
			this._maxy = _maxy;
		}
		public double minx { get { return this._minx; } }
		public double maxx { get { return this._maxx; } }
		public double miny { get { return this._miny; } }
		public double maxy { get { return this._maxy; } }
		/// <summary>
		/// Hashes the four doubles in reverse field order, maxy first, each through F#'s generic
		/// double hash. It stops early if the budget reaches 0.
		/// </summary>
		public int GetStructuralHashCode(ref int nodesRemaining) {
			var num = 0; --nodesRemaining;

			if (nodesRemaining == 0) return num;
			num = -1640531527 + LanguagePrimitives.HashCompare.GenericHashParamIntrinsic<double>(this._maxy, ref nodesRemaining) + ((num << 6) + (num >> 2));

			if (nodesRemaining == 0) return num;
			num = -1640531527 + LanguagePrimitives.HashCompare.GenericHashParamIntrinsic<double>(this._miny, ref nodesRemaining) + ((num << 6) + (num >> 2));

			if (nodesRemaining == 0) return num;
			num = -1640531527 + LanguagePrimitives.HashCompare.GenericHashParamIntrinsic<double>(this._maxx, ref nodesRemaining) + ((num << 6) + (num >> 2));

			if (nodesRemaining == 0) return num;
			num = -1640531527 + LanguagePrimitives.HashCompare.GenericHashParamIntrinsic<double>(this._minx, ref nodesRemaining) + ((num << 6) + (num >> 2));

			return num;
		}
		/// <summary>
		/// Lexicographic: minx decides unless equal, then maxx, then miny, then maxy. Each step
		/// uses CompareFloat, so NaN fields still get an ordering answer.
		/// </summary>
		public int CompareTo(box obj) {
			var result = CompareFloat(this._minx, obj._minx);
			if (result != 0) return result;

			result = CompareFloat(this._maxx, obj._maxx);
			if (result != 0) return result;

			result = CompareFloat(this._miny, obj._miny);
			if (result != 0) return result;

			return CompareFloat(this._maxy, obj._maxy);
		}
		/// <summary>
		/// Each field is compared with ==, so a box with a NaN field does not equal itself.
		/// </summary>
		internal bool Equals(box obj) {
			if (this._minx == obj._minx) {
				if (this._maxx == obj._maxx) {
					if (this._miny == obj._miny) {
						return this._maxy == obj._maxy;
					}
					return false;
				}
				return false;
			}
			return false;
		}
		public sealed override bool Equals(object obj) {
			if (!(obj is box)) return false;
			return Equals((box)obj);
		}
	}

	/// <summary>
	/// Closure for ListFonts that copies a five-item tuple into font_info field for field.
	/// </summary>
	[Serializable]
	internal class FontInfoMapper : FastFunc<Tuple<int, string, string, string, string>, font_info> {
		public override font_info Invoke(Tuple<int, string, string, string, string> a) {
			return new font_info(a.Item1, a.Item2, a.Item3, a.Item4, a.Item5);
		}
	}

	/// <summary>
	/// One row of ListFonts output: the page number followed by four strings. Ordering uses the
	/// page number numerically and then each string in field order with ordinal comparison.
	/// Equality requires all five fields to match.
	/// </summary>
	[Serializable]
	public sealed class font_info : IComparable, IStructuralHash {
		internal int _font_pagenumber;

		internal string _font_name;

		internal string _font_subtype;

		internal string _font_basename;

		internal string _font_encoding;

		public int CompareTo(object obj) { return this.CompareTo((font_info)obj); }
		public override int GetHashCode() {
			int num = 18;
			return this.GetStructuralHashCode(ref num);
		}

		public font_info(int _font_pagenumber, string _font_name, string _font_subtype, string _font_basename, string _font_encoding) {
			this._font_pagenumber = _font_pagenumber;
			this._font_name = _font_name;
			this._font_subtype = _font_subtype;
			this._font_basename = _font_basename;
			this._font_encoding = _font_encoding;
		}
		public int font_pagenumber { get { return this._font_pagenumber; } }
		public string font_name { get { return this._font_name; } }
		public string font_subtype { get { return this._font_subtype; } }
		public string font_basename { get { return this._font_basename; } }
		public string font_encoding { get { return this._font_encoding; } }
		/// <summary>
		/// Strings are hashed in reverse field order, encoding first, through HashString. The page
		/// number is added last as a raw int after taking one unit of budget itself. From
		/// GetHashCode's budget of 18 this spends at most six units, so it never stops early.
		/// </summary>
		public int GetStructuralHashCode(ref int nodesRemaining) {
			var num = 0; --nodesRemaining;

			if (nodesRemaining == 0) return num;
			num = -1640531527 + HashString(this._font_encoding, ref nodesRemaining) + ((num << 6) + (num >> 2));

			if (nodesRemaining == 0) return num;
			num = -1640531527 + HashString(this._font_basename, ref nodesRemaining) + ((num << 6) + (num >> 2));

			if (nodesRemaining == 0) return num;
			num = -1640531527 + HashString(this._font_subtype, ref nodesRemaining) + ((num << 6) + (num >> 2));

			if (nodesRemaining == 0) return num;
			num = -1640531527 + HashString(this._font_name, ref nodesRemaining) + ((num << 6) + (num >> 2));

			if (nodesRemaining == 0) return num;
			--nodesRemaining;
			num = -1640531527 + this._font_pagenumber + ((num << 6) + (num >> 2));

			return num;
		}
		/// <summary>
		/// Page number first, then ordinal comparisons of name, subtype, base name and encoding.
		/// CompareOrdinal sorts a null string before any non-null one and treats two nulls as
		/// equal.
		/// </summary>
		public int CompareTo(font_info obj) {
			var x = this._font_pagenumber;
			var y = obj._font_pagenumber;

			if (x < y) return -1;
			if (x > y) return 1;

			var result = string.CompareOrdinal(this._font_name, obj._font_name);
			if (result != 0) return result;

			result = string.CompareOrdinal(this._font_subtype, obj._font_subtype);
			if (result != 0) return result;

			result = string.CompareOrdinal(this._font_basename, obj._font_basename);
			if (result != 0) return result;

			return string.CompareOrdinal(this._font_encoding, obj._font_encoding);
		}
		internal bool Equals(font_info obj) {
			if (this._font_pagenumber == obj._font_pagenumber) {
				if (string.Equals(this._font_name, obj._font_name)) {
					if (string.Equals(this._font_subtype, obj._font_subtype)) {
						if (string.Equals(this._font_basename, obj._font_basename)) return string.Equals(this._font_encoding, obj._font_encoding);
						return false;
					}
					return false;
				}
				return false;
			}
			return false;
		}
		public sealed override bool Equals(object obj) {
			if (!(obj is font_info)) return false;
			return Equals((font_info)obj);
		}
	}

	/// <summary>
	/// Closure for ListAnnotations that turns a (page, content) pair into an annotation.
	/// </summary>
	[Serializable]
	internal class AnnotationMapper : FastFunc<Tuple<int, string>, annotation> {
		public override annotation Invoke(Tuple<int, string> _arg1) {
			return new annotation(_arg1.Item1, _arg1.Item2);
		}
	}

	/// <summary>
	/// One annotation entry: the page it was reported on and its content string. Ordering is by
	/// page and then by ordinal comparison of content, and equality needs both to match.
	/// </summary>
	[Serializable]
	public sealed class annotation : IComparable, IStructuralHash {
		internal int _annotation_page;

		internal string _annotation_content;

		public int CompareTo(object obj) { return this.CompareTo((annotation)obj); }
		public override int GetHashCode() {
			int num = 18;
			return this.GetStructuralHashCode(ref num);
		}

		public annotation(int _annotation_page, string _annotation_content) {
			this._annotation_page = _annotation_page;
			this._annotation_content = _annotation_content;
		}
		public int annotation_page { get { return this._annotation_page; } }
		public string annotation_content { get { return this._annotation_content; } }
		/// <summary>
		/// Content is mixed in first through HashString, then the page number as a raw int. From a
		/// budget of 18 at most three units are spent.
		/// </summary>
		public int GetStructuralHashCode(ref int nodesRemaining) {
			var num = 0; --nodesRemaining;

			if (nodesRemaining == 0) return num;
			num = -1640531527 + HashString(this._annotation_content, ref nodesRemaining) + ((num << 6) + (num >> 2));

			if (nodesRemaining == 0) return num;
			--nodesRemaining;
			num = -1640531527 + this._annotation_page + ((num << 6) + (num >> 2));

			return num;
		}
		public int CompareTo(annotation obj) {
			var x = this._annotation_page;
			var y = obj._annotation_page;

			if (x < y) return -1;
			if (x > y) return 1;

			return string.CompareOrdinal(this._annotation_content, obj._annotation_content);
		}
		internal bool Equals(annotation obj) {
			if (this._annotation_page == obj._annotation_page) return string.Equals(this._annotation_content, obj._annotation_content);
			return false;
		}
		public sealed override bool Equals(object obj) {
			if (!(obj is annotation)) return false;
			return Equals((annotation)obj);
		}
	}

	/// <summary>
	/// RGB triple that AddText passes to addtexts as three separate doubles. Comparison and
	/// equality go through r, g and b in that order; the hash mixes them in reverse, b first.
	/// </summary>
	[Serializable]
	public sealed class color : IComparable, IStructuralHash {
		internal double _r;

		internal double _g;

		internal double _b;

		public int CompareTo(object obj) { return this.CompareTo((color)obj); }
		public override int GetHashCode() {
			int num = 18;
			return this.GetStructuralHashCode(ref num);
		}

		public color(double _r, double _g, double _b) {
			this._r = _r;
			this._g = _g;
			this._b = _b;
		}
		public double r { get { return this._r; } }
		public double g { get { return this._g; } }
		public double b { get { return this._b; } }
		public int GetStructuralHashCode(ref int nodesRemaining) {
			var num = 0; --nodesRemaining;

			if (nodesRemaining == 0) return num;
			num = -1640531527 + LanguagePrimitives.HashCompare.GenericHashParamIntrinsic<double>(this._b, ref nodesRemaining) + ((num << 6) + (num >> 2));

			if (nodesRemaining == 0) return num;
			num = -1640531527 + LanguagePrimitives.HashCompare.GenericHashParamIntrinsic<double>(this._g, ref nodesRemaining) + ((num << 6) + (num >> 2));

			if (nodesRemaining == 0) return num;
			num = -1640531527 + LanguagePrimitives.HashCompare.GenericHashParamIntrinsic<double>(this._r, ref nodesRemaining) + ((num << 6) + (num >> 2));

			return num;
		}
		public int CompareTo(color obj) {
			var result = CompareFloat(this._r, obj._r);
			if (result != 0) return result;

			result = CompareFloat(this._g, obj._g);
			if (result != 0) return result;

			return CompareFloat(this._b, obj._b);
		}
		internal bool Equals(color obj) {
			if (this._r == obj._r) {
				if (this._g == obj._g) return this._b == obj._b;
				return false;
			}
			return false;
		}
		public sealed override bool Equals(object obj) {
			if (!(obj is color)) return false;
			return Equals((color)obj);
		}
	}

	/// <summary>
	/// Tagged type for the slide transitions used by AddPresentation. Unlike pagemode and layout it
	/// has seven cases; the extra one, NoTransition at tag 6, becomes None in
	/// string_option_of_transition. Equality, order and hash all go by tag.
	/// </summary>
	[Serializable]
	public class transition : IComparable, IStructuralHash {
		public int tag;
		public const int tag_Split = 0;
		public const int tag_Blinds = 1;
		public const int tag_Box = 2;
		public const int tag_Wipe = 3;
		public const int tag_Dissolve = 4;
		public const int tag_Glitter = 5;
		public const int tag_NoTransition = 6;
		internal static readonly transition Split_uniq = new transition(tag_Split);
		internal static readonly transition Blinds_uniq = new transition(tag_Blinds);
		internal static readonly transition Box_uniq = new transition(tag_Box);
		internal static readonly transition Wipe_uniq = new transition(tag_Wipe);
		internal static readonly transition Dissolve_uniq = new transition(tag_Dissolve);
		internal static readonly transition Glitter_uniq = new transition(tag_Glitter);
		internal static readonly transition NoTransition_uniq = new transition(tag_NoTransition);

		public transition(int tag) { this.tag = tag; }

		public int Tag { get { return this.tag; } }

		public static transition Split { get { return Split_uniq; } }
		public static transition Blinds { get { return Blinds_uniq; } }
		public static transition Box { get { return Box_uniq; } }
		public static transition Wipe { get { return Wipe_uniq; } }
		public static transition Dissolve { get { return Dissolve_uniq; } }
		public static transition Glitter { get { return Glitter_uniq; } }
		public static transition NoTransition { get { return NoTransition_uniq; } }

		public bool IsSplit() { return this.tag == tag_Split; }
		public bool IsBlinds() { return this.tag == tag_Blinds; }
		public bool IsBox() { return this.tag == tag_Box; }
		public bool IsWipe() { return this.tag == tag_Wipe; }
		public bool IsDissolve() { return this.tag == tag_Dissolve; }
		public bool IsGlitter() { return this.tag == tag_Glitter; }
		public bool IsNoTransition() { return this.tag == tag_NoTransition; }

		public virtual int CompareTo(object obj) { return this.CompareTo((transition)obj); }
		public override int GetHashCode() {
			int num = 18;
			return this.GetStructuralHashCode(ref num);
		}
		public int GetStructuralHashCode(ref int nodesRemaining) {
			--nodesRemaining;
			// Tags 0 to 6 hash to themselves; any other tag hashes to 0 and collides with Split.
			return (this.tag >= tag_Split && this.tag <= tag_NoTransition) ? this.tag : 0;
		}
		public int CompareTo(transition obj) {
			if (obj == null) return 1;
			if (this.tag == obj.tag) return 0;
			return this.tag - obj.tag;
		}
		internal bool Equals(transition obj) {
			if (obj == null) return false;
			return this.tag == obj.tag;
		}
		public sealed override bool Equals(object obj) {
			if (!(obj is transition)) return false;
			return Equals((transition)obj);
		}
	}

	/// <summary>
	/// Closure for SelectPages. It holds the full page list once and answers each requested number
	/// with Utility.select on that list, so the page tree is flattened only once per SelectPages
	/// call.
	/// </summary>
	[Serializable]
	internal class PageSelector : FastFunc<int, Pdfdoc.page> {
		public List<Pdfdoc.page> allpages;

		internal PageSelector(List<Pdfdoc.page> allpages) { this.allpages = allpages; }

		public override Pdfdoc.page Invoke(int i) {
			return Utility.select<Pdfdoc.page>(i, allpages);
		}
	}

	/// <summary>
	/// The three page-list closures are identical, each returning list_all for a document; each
	/// merge method uses its own.
	/// </summary>
	[Serializable]
	internal class AllPageNumbersForMergeSame : FastFunc<Pdf.pdfdoc, List<int>> {
		public override List<int> Invoke(Pdf.pdfdoc a) {
			return list_all(a);
		}
	}

	[Serializable]
	internal class AllPageNumbersForMerge : FastFunc<Pdf.pdfdoc, List<int>> {
		public override List<int> Invoke(Pdf.pdfdoc a) {
			return list_all(a);
		}
	}

	/// <summary>
	/// Turns an input position into decimal text with string_of_int. Merge and MergeSimple use the
	/// results as the names of their inputs.
	/// </summary>
	[Serializable]
	internal class PageNumberTextForMerge : FastFunc<int, string> {
		public override string Invoke(int a) {
			return Pervasives.string_of_int(a);
		}
	}

	[Serializable]
	internal class AllPageNumbersForMergeSimple : FastFunc<Pdf.pdfdoc, List<int>> {
		public override List<int> Invoke(Pdf.pdfdoc a) {
			return list_all(a);
		}
	}

	[Serializable]
	internal class PageNumberTextForMergeSimple : FastFunc<int, string> {
		public override string Invoke(int a) {
			return Pervasives.string_of_int(a);
		}
	}

	/// <summary>
	/// Wrapper that lets Utility.even serve as the filter predicate in Even.
	/// </summary>
	[Serializable]
	internal class EvenPageFilter : FastFunc<int, bool> {
		public override bool Invoke(int a) {
			return Utility.even(a);
		}
	}

	[Serializable]
	public partial class Cpdflib_errorException : Exception, IStructuralHash, IComparable {
		/// <summary>
		/// Exception carrying one string. Message is the empty string concatenated with data0,
		/// which in C# turns a null data0 into an empty message.
		/// </summary>
		public string data0;

		public Cpdflib_errorException(string data0) {
			this.data0 = data0;
		}

		public override string Message { get { return "" + this.data0; } }

		public override int GetHashCode() {
			int num = 18;
			return this.GetStructuralHashCode(ref num);
		}
		/// <summary>
		/// Only data0 feeds the hash, so two instances with equal text hash alike.
		/// </summary>
		public int GetStructuralHashCode(ref int nodesRemaining) {
			var num = 0; --nodesRemaining;

			if (nodesRemaining == 0) return num;
			num = -1640531527 + HashString(this.data0, ref nodesRemaining) + ((num << 6) + (num >> 2));

			return num;
		}
		/// <summary>
		/// An exception of another type is ordered by ordinal comparison of the two type names; one
		/// of this type is ordered by data0.
		/// </summary>
		public int CompareTo(Exception obj) {
			if (!(obj is Cpdflib_errorException)) return string.CompareOrdinal(this.GetType().ToString(), obj.GetType().ToString());
			return string.CompareOrdinal(this.data0, ((Cpdflib_errorException)obj).data0);
		}
		internal bool Equals(Exception obj) {
			if (!(obj is Cpdflib_errorException)) return false;
			return string.Equals(this.data0, ((Cpdflib_errorException)obj).data0);
		}
		/// <summary>
		/// Anything that is not an Exception is unequal. An exception of another type is also
		/// unequal, and one of this type is equal exactly when data0 matches.
		/// </summary>
		public override bool Equals(object obj) {
			if (!(obj is Exception)) return false;
			return Equals((Exception)obj);
		}
	}

	/// <summary>
	/// Two-argument closure for nobble. It receives a page number and a page and forwards both,
	/// with the stored document, to Cpdf.nobble_page.
	/// </summary>
	[Serializable]
	internal class NobblePageMapper : OptimizedClosures.FastFunc2<int, Pdfdoc.page, Pdfdoc.page> {
		public Pdf.pdfdoc SourceDocument;

		internal NobblePageMapper(Pdf.pdfdoc sourceDocument) {
			SourceDocument = sourceDocument;
		}

		public override Pdfdoc.page Invoke(int a, Pdfdoc.page b) {
			return Cpdf.nobble_page<int>(SourceDocument, a, b);
		}
	}
}
