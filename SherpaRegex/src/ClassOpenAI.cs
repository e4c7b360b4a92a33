using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Sherpa_Regex;

/// <summary>
/// Client of an OpenAI-style chat completions service. The endpoint, key and model are settings
/// taken from the environment: OPENAI_BASE_URL (e.g. http://127.0.0.1:8089/v1), OPENAI_API_KEY,
/// OPENAI_MODEL.
/// </summary>
public class ClassOpenAI
{
	public string Endpoint { get; set; } = Environment.GetEnvironmentVariable("OPENAI_BASE_URL") ?? "https://api.openai.com/v1";
	public string ApiKey { get; set; } = Environment.GetEnvironmentVariable("OPENAI_API_KEY") ?? "";
	public string Model { get; set; } = Environment.GetEnvironmentVariable("OPENAI_MODEL") ?? "gpt-4o-mini";

	/// <summary>
	/// Sends one user message and returns the first choice's text, or an empty string when the
	/// service refuses. maxTokens and temperature come as text, timeout is in seconds.
	/// </summary>
	public async Task<string> SendRequestOneLine(string prompt, string maxTokens, string temperature, int timeout)
	{
		var body = new
		{
			model = Model,
			messages = new[] { new { role = "user", content = prompt } },
			max_tokens = int.Parse(maxTokens, CultureInfo.InvariantCulture),
			temperature = double.Parse(temperature, CultureInfo.InvariantCulture)
		};

		using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(timeout) };
		using var request = new HttpRequestMessage(HttpMethod.Post, Endpoint.TrimEnd('/') + "/chat/completions");
		if (!string.IsNullOrEmpty(ApiKey))
			request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", ApiKey);
		request.Content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");

		using var response = await client.SendAsync(request);
		if (!response.IsSuccessStatusCode) return "";

		using var doc = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
		return doc.RootElement.GetProperty("choices")[0].GetProperty("message").GetProperty("content").GetString()?.Trim() ?? "";
	}
}
