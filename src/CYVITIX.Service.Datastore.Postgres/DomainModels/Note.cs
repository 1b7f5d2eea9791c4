/*
 * Note whose title defaults to empty, with optional Markdown and plain-text bodies.
 */
namespace CYVITIX.Service.Datastore.Postgres.DomainModels
{
    public class Note
    {
        public string Title { get; set; } = string.Empty;
        public string? MarkdownText { get; set; }
        public string? PlainText { get; set; }
    }
}
