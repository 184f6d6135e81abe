/*
 * Checks three loggers. The console logger prefixes each message with its level, formats arguments
 * only when some are given, and sends errors, followed by the exception text, to standard error.
 * The collecting logger keeps raw messages with their levels, and the null logger writes nothing.
 */
using System;
using System.IO;
using Xunit;
using Zendera.Common.Util.Log;

namespace Zendera.Tests {
    public class LoggingTest {
        [Fact]
        public void ConsoleLoggerWritesLevelAndFormattedMessageWithErrorsToStandardError() {
            var output = new StringWriter();
            var errors = new StringWriter();
            TextWriter originalOut = Console.Out, originalError = Console.Error;
            Console.SetOut(output);
            Console.SetError(errors);
            try {
                ILogger logger = new ConsoleLogger();
                logger.Info("merged {0} of {1}", 2, 3);
                // With no arguments the text is not formatted, so the braces survive instead of
                // causing a format error.
                logger.Warning("braces {stay}");
                logger.Error(new InvalidOperationException("broken"), "failed");
            } finally {
                Console.SetOut(originalOut);
                Console.SetError(originalError);
            }

            Assert.Equal("Info: merged 2 of 3" + Environment.NewLine + "Warning: braces {stay}" + Environment.NewLine, output.ToString());
            Assert.StartsWith("Error: failed" + Environment.NewLine + "System.InvalidOperationException: broken", errors.ToString());
        }

        [Fact]
        public void CollectingLoggerKeepsRawEntriesByLevel() {
            var logger = new CollectingLogger();
            logger.Info("one {0}", 1);
            logger.Error("two");
            logger.Info("three");

            // Entries are stored unformatted, so "one {0}" keeps its placeholder. GetLogEntries
            // keeps insertion order across levels, which puts the Error second.
            Assert.Equal(new[] { "one {0}", "three" }, logger.GetLogMessages(ELogLevel.Info));
            Assert.True(logger.HasMessages(ELogLevel.Error));
            Assert.False(logger.HasMessages(ELogLevel.Warning));
            Assert.Equal(Tuple.Create(ELogLevel.Error, "two"), logger.GetLogEntries()[1]);
            logger.ClearMessages();
            Assert.False(logger.HasMessages());
        }

        [Fact]
        public void NullLoggerWritesNothing() {
            var output = new StringWriter();
            TextWriter original = Console.Out;
            Console.SetOut(output);
            try {
                new NullLogger().Info("ignored {0}");
            } finally {
                Console.SetOut(original);
            }

            Assert.Equal("", output.ToString());
        }
    }
}
