/*
 * Turns JSON text into read-only records: one says whether a newer version exists and where to
 * download it, the other describes one news item. Each constructor parses its string once and
 * copies named keys into properties.
 */
using Newtonsoft.Json.Linq;

public class UpdateVersionInfo {
    public bool updateAvailable { get; private set; }
	public string localVersionNumber { get; private set; }
	public string latestVersionNumber { get; private set; }
	public string latestVersionUrl { get; private set; }
	public bool alertOfImportantUpdate { get; private set; }

    public UpdateVersionInfo(string json) {
        JObject jsonAsJsonObject = JObject.Parse(json);
        // The bool casts make update_available and is_force_update required keys; missing string
        // keys just leave null.
        this.updateAvailable = (bool)jsonAsJsonObject["update_available"];
		this.localVersionNumber = (string)jsonAsJsonObject["local_version"];
		this.latestVersionNumber = (string)jsonAsJsonObject["latest_version"];
		this.latestVersionUrl = (string)jsonAsJsonObject["download_link"];
		this.alertOfImportantUpdate = (bool)jsonAsJsonObject["is_force_update"]; // Should a popup box be used to alert the user of this update?
    }
}

public class NewsUpdateInfo {
    public int id { get; private set; }
    public string title { get; private set; }
    public string url { get; private set; }
    public string createdAt { get; private set; }

    public NewsUpdateInfo(string json) {
        JObject jsonAsJsonObject = JObject.Parse(json);
        // id must be present and convertible to int; the string fields may be null.
        this.id = (int)jsonAsJsonObject["id"];
        this.title = (string)jsonAsJsonObject["title"];
        this.url = (string)jsonAsJsonObject["url"];
        this.createdAt = (string)jsonAsJsonObject["created_at"];
    }
}
