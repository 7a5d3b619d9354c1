/*
 * Pulls the literal string operands out of every page's content stream in a PDF and returns them
 * joined as one string. Each page is read in turn: a single content stream gets each string on its
 * own line, while a page whose read fails falls back to walking its contents as an array of
 * streams. Both passes tokenise the decompressed stream bytes and keep only string tokens.
 */
using System;
using System.Linq;
using System.Text;
using iTextSharp.text.pdf;

namespace PdfExtractor
{
    public class Main
    {
        /// <summary>
        /// Builds the result in one StringBuilder across all pages, in page order, so text from
        /// page 1 always comes before page 2.
        /// </summary>
        public static String extractPdfFile(String filePath) {
            StringBuilder sb = new StringBuilder();
            // Starts true and is only ever set to false, never back, so once one page falls back
            // every later page also runs the array pass.
            Boolean notPublisher = true;
            try {
                PdfReader reader = new PdfReader(filePath);
                PdfDictionary dict;

		        // iText numbers pages from 1, so the loop runs 1 through NumberOfPages inclusive.
		        for (int i = 1; i <= reader.NumberOfPages; i++) {
			        dict = reader.GetPageN(i);
			        PdfObject obj = dict.Get(PdfName.Contents);
                    try
                    {
                        // Throws when Contents is not a single indirect reference, for example an
                        // array; a missing Contents gives null here and throws at r.Number
                        // instead, and both land in the catch below.
                        PrIndirectReference r = (PrIndirectReference)obj;
                        PdfObject stream = reader.GetPdfObject(r.Number);
                        if (stream.IsStream()) {
                            PrStream prs = (PrStream)stream;

                            byte[] b = PdfReader.GetStreamBytes(prs);
                            PrTokeniser tokenizer = new PrTokeniser(new RandomAccessFileOrArray(b));
                            try
                            {
                                while (tokenizer.NextToken())
                                {
                                    // Operators, numbers and names are skipped; only string
                                    // operands, such as the text shown by Tj, are kept.
                                    if (tokenizer.TokenType == PrTokeniser.TK_STRING)
                                    {
                                        String pdfText = tokenizer.StringValue;
                                        // Each string gets its own line, so a word split across
                                        // two Tj strings ends up on two lines.
                                        sb.Append(pdfText + Environment.NewLine);
                                    }
                                }
                            }
                            finally
                            {
                                tokenizer.Close();
                            }
                        }
                    }
                    catch
                    {
                        notPublisher = false;
                    }
                    if (!notPublisher) {
                        try
                        {
                            // Any failure in this pass is swallowed, so strings appended before
                            // the failing element stay in the result and the page loop goes on.
                            int counter = 0;
                            foreach (var article in ((PdfArray)obj).ArrayList) {
                                // counter mirrors the foreach position so each element is read by
                                // index from the same array.
                                PrIndirectReference r = (PrIndirectReference)((PdfArray)obj).ArrayList[counter];

                                PdfObject stream = reader.GetPdfObject(r.Number);

                                if (stream.IsStream())
                                {
                                    PrStream prs = (PrStream)stream;

                                    byte[] b = PdfReader.GetStreamBytes(prs);
                                    PrTokeniser tokenizer = new PrTokeniser(new RandomAccessFileOrArray(b));
                                    try
                                    {
                                        while (tokenizer.NextToken())
                                        {
                                            if (tokenizer.TokenType == PrTokeniser.TK_STRING)
                                            {
                                                String pdfText = tokenizer.StringValue;
                                                // Strings from array contents are appended with no
                                                // separator, unlike the single-stream pass.
                                                sb.Append(pdfText);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        tokenizer.Close();
                                    }
                                }
                                counter++;
                            }
                        }
                        catch
                        {
                        }
                    }
		        }
		    }
            catch (Exception)
            {
                // A file that cannot be opened or read goes back to the caller as the exception,
                // so an error is never taken for extracted text.
                throw;
            }
            // Returns an empty string when no page yielded any string tokens.
            return sb.ToString();
        }
    }
}
