// Stand-in for the GeneXus runtime's report printer: the drawing members that the reports call,
// handed on to iTextSharp. Positions are points from the page's top left corner.
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace GeneXus.Printer
{
	public class GxReportBuilderPdf
	{
		Document doc;
		PdfContentByte cb;
		Font font = new Font(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), 9);

		public GxReportBuilderPdf( string fileName, int width, int height )
		{
			doc = new Document(new Rectangle(width, height), 0, 0, 0, 0);
			PdfWriter writer = PdfWriter.GetInstance(doc, new FileStream(fileName, FileMode.Create));
			doc.Open();
			cb = writer.DirectContent;
		}

		/// <summary>Wraps the text inside the box.</summary>
		public void GxDrawText( string text, int left, int top, int right, int bottom )
		{
			float h = doc.PageSize.Height;
			ColumnText ct = new ColumnText(cb);
			ct.SetSimpleColumn(new Phrase(text, font), left, h - bottom, right, h - top, 11, Element.ALIGN_LEFT);
			ct.Go();
		}

		public void GxDrawBitMap( string fileName, int left, int top, int right, int bottom )
		{
			Image img = Image.GetInstance(fileName);
			img.ScaleAbsolute(right - left, bottom - top);
			img.SetAbsolutePosition(left, doc.PageSize.Height - bottom);
			cb.AddImage(img);
		}

		public void GxEndDocument( ) => doc.Close();
	}
}
