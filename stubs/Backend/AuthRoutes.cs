// Stand-in for the forum's sign-in API (forum.example): accounts, tokens and e-mail codes kept in
// data.Root/forum; its licence API always refuses.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RalmeMex.Backend;

public static partial class StandInServer
{
    private static readonly object ForumGate = new();

    /// <summary>
    /// The forum's sign-in API on forum.example, kept in data/forum/: users.json (an array of
    /// {id, login, email, name, password}), tokens.json (token → user id) and codes.json (e-mail
    /// codes); a "sent" code is written to mail/&lt;email&gt;.txt. The licence API always refuses.
    /// </summary>
    private static void MapAuth(WebApplication app, DataFolder data)
    {
        const string api = "/wp-json/seltenor/v1";
        void Post(string path, Func<JsonObject, object> handle) =>
            app.MapPost(path, async (HttpRequest request) =>
            {
                var body = await JsonNode.ParseAsync(request.Body) as JsonObject ?? [];
                lock (ForumGate) return Results.Json(handle(body));
            }).RequireHost("forum.example");

        string Text(JsonObject body, string name) => body[name]?.GetValue<string>()?.Trim() ?? "";
        JsonNode Read(string name, JsonNode empty) => ReadJson(data, "forum", name) ?? empty;
        void Write(string name, JsonNode node) => WriteJson(data, node, "forum", name);
        JsonArray Users() => (JsonArray)Read("users.json", new JsonArray());
        JsonObject? UserBy(JsonArray users, string field, string value) => users.OfType<JsonObject>().FirstOrDefault(u =>
            string.Equals(u[field]?.GetValue<string>(), value, StringComparison.OrdinalIgnoreCase));
        object Fail(string code, string message) => new { ok = false, code, message };
        object Public(JsonObject u) => new { id = u["id"]?.GetValue<int>() ?? 0, login = u["login"]?.GetValue<string>(), name = u["name"]?.GetValue<string>() };
        object SignIn(JsonObject user)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            var tokens = (JsonObject)Read("tokens.json", new JsonObject());
            tokens[token] = user["id"]?.GetValue<int>() ?? 0;
            Write("tokens.json", tokens);
            return new { ok = true, token, user = Public(user) };
        }
        // A code is good once: it is taken out of codes.json when it matches.
        bool TakeCode(string kind, string email, string code)
        {
            var codes = (JsonObject)Read("codes.json", new JsonObject());
            if (code.Length == 0 || codes[kind + ":" + email.ToLowerInvariant()]?.GetValue<string>() != code) return false;
            codes.Remove(kind + ":" + email.ToLowerInvariant());
            Write("codes.json", codes);
            return true;
        }
        object SendCode(string kind, string email, bool wantUser)
        {
            if (email.Length == 0) return Fail("empty", "请填写邮箱。");
            if ((UserBy(Users(), "email", email) is not null) != wantUser)
                return wantUser ? Fail("not_found", "该邮箱没有绑定账号。") : Fail("email_exists", "该邮箱已被注册。");
            var code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
            var codes = (JsonObject)Read("codes.json", new JsonObject());
            codes[kind + ":" + email.ToLowerInvariant()] = code;
            Write("codes.json", codes);
            Directory.CreateDirectory(data.PathOf("forum", "mail"));
            File.WriteAllText(data.PathOf("forum", "mail", Path.GetFileName(email) + ".txt"), code);
            return new { ok = true, message = "验证码已发送。", cooldown = 60 };
        }

        Post(api + "/login", body =>
        {
            string login = Text(body, "login"), password = body["password"]?.GetValue<string>() ?? "";
            if (login.Length == 0 || password.Length == 0) return Fail("empty", "请填写账号和密码。");
            var users = Users();
            var user = UserBy(users, "login", login) ?? UserBy(users, "email", login);
            return user is not null && user["password"]?.GetValue<string>() == password
                ? SignIn(user) : Fail("bad_credentials", "账号或密码错误。");
        });
        Post(api + "/verify", body =>
        {
            var id = Read("tokens.json", new JsonObject())[Text(body, "token")]?.GetValue<int>();
            var user = Users().OfType<JsonObject>().FirstOrDefault(u => id is not null && u["id"]?.GetValue<int>() == id);
            return user is null ? Fail("invalid", "登录已失效，请重新登录。") : new { ok = true, user = Public(user) };
        });
        Post(api + "/logout", body =>
        {
            var tokens = (JsonObject)Read("tokens.json", new JsonObject());
            if (tokens.Remove(Text(body, "token"))) Write("tokens.json", tokens);
            return new { ok = true };
        });
        Post(api + "/signup/code", body => SendCode("signup", Text(body, "email"), wantUser: false));
        Post(api + "/reset/code", body => SendCode("reset", Text(body, "email"), wantUser: true));
        Post(api + "/signup", body =>
        {
            string login = Text(body, "login"), email = Text(body, "email"), password = body["password"]?.GetValue<string>() ?? "";
            if (login.Length == 0 || email.Length == 0 || password.Length == 0) return Fail("empty", "请填写完整的注册信息。");
            if (body["agree"]?.GetValue<bool>() != true) return Fail("agree", "请先同意用户协议与隐私政策。");
            var users = Users();
            if (UserBy(users, "login", login) is not null) return Fail("login_exists", "该用户名已被使用。");
            if (!TakeCode("signup", email, Text(body, "code"))) return Fail("bad_code", "验证码不正确或已过期。");
            var user = new JsonObject
            {
                ["id"] = users.OfType<JsonObject>().Select(u => u["id"]?.GetValue<int>() ?? 0).DefaultIfEmpty().Max() + 1,
                ["login"] = login, ["email"] = email, ["name"] = login, ["password"] = password,
            };
            users.Add(user);
            Write("users.json", users);
            return SignIn(user);
        });
        Post(api + "/reset", body =>
        {
            string email = Text(body, "email"), password = body["password"]?.GetValue<string>() ?? "";
            if (password.Length == 0) return Fail("empty", "请填写新密码。");
            var users = Users();
            var user = UserBy(users, "email", email);
            if (user is null || !TakeCode("reset", email, Text(body, "code"))) return Fail("bad_code", "验证码不正确或已过期。");
            user["password"] = password;
            Write("users.json", users);
            return SignIn(user);
        });

        // The launcher licence API: no licence is ever granted here.
        foreach (var path in new[] { "/license/activate", "/license/verify", "/license/bind" })
            Post("/wp-json/launcher/v1" + path, _ => Fail("license_refused", "授权服务器拒绝了此授权。"));
    }
}
