/*
 * Checks the task script tokenizer. GetNext yields tokens until an EOF token, skips both comment
 * styles, keeps dotted names and signed numbers as single tokens, and gives strings without their
 * quotes. A buffer appended partway through is read before the rest of the current one, and
 * LastTokenFileName tells which source each token came from.
 */
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parse;
using Xunit;

namespace AssemblyCSharp.Tests.Tasks
{
	public class TaskTokenizerTests
	{
		private static List<TaskToken> Tokens(TaskTokenizer tokenizer)
		{
			var tokens = new List<TaskToken>();
			// The loop ends on the EOF token, and that token is not added.
			for (var token = tokenizer.GetNext(); token.Type != TaskTokenType.EOF; token = tokenizer.GetNext())
				tokens.Add(token);
			return tokens;
		}

		[Fact]
		public void ReadsAScriptLineSkippingCommentsAndKeepingDottedNames()
		{
			var tokenizer = new TaskTokenizer("// a task\nTask Intro { Calnorex.Wait(time = -1.5, label = \"Go\"); /* done */ }", "intro");

			var tokens = Tokens(tokenizer);

			Assert.Equal(new[] {
				TaskTokenType.Identifier, TaskTokenType.Identifier, TaskTokenType.OpenBrace,
				TaskTokenType.Identifier, TaskTokenType.OpenParentheses,
				TaskTokenType.Identifier, TaskTokenType.Assign, TaskTokenType.Number, TaskTokenType.Comma,
				TaskTokenType.Identifier, TaskTokenType.Assign, TaskTokenType.String,
				TaskTokenType.CloseParentheses, TaskTokenType.Semicolon, TaskTokenType.CloseBrace
			}, tokens.ConvertAll(t => t.Type));
			Assert.Equal("Calnorex.Wait", tokens[3].Value);
			Assert.Equal("-1.5", tokens[7].Value);
			Assert.Equal("Go", tokens[11].Value);
		}

		[Fact]
		public void AnIncludedBufferIsReadBeforeTheRestOfItsIncluder()
		{
			var tokenizer = new TaskTokenizer("outer tail", "main");
			Assert.Equal("outer", tokenizer.GetNext().Value);

			// Inner is appended after outer has been read, so inner comes next and tail comes
			// after it, each with its own file name.
			tokenizer.Append("inner\n", "included");

			Assert.Equal("inner", tokenizer.GetNext().Value);
			Assert.Equal("included", tokenizer.LastTokenFileName);
			Assert.Equal("tail", tokenizer.GetNext().Value);
			Assert.Equal("main", tokenizer.LastTokenFileName);
		}
	}
}
