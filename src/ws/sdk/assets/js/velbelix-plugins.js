// Plug-in page: lists the plug-ins in ws/plugins (from /v1/plugins) as links that open each one by
// its open_mode.
(function () {
    var apps = document.getElementById("apps");

    function el(tag, cls, text) {
        var e = document.createElement(tag);
        if (cls) e.className = cls;
        if (text) e.textContent = text;
        return e;
    }

    function card(p) {
        var base = "/plugins/" + encodeURIComponent(p.plugin_path) + "/";
        var a = el("a", "plugin d-block p-3 mb-3 text-decoration-none");
        if (p.open_mode === "remote") {
            a.href = p.remote_app_url;
            a.target = "_blank";
        } else {
            a.href = base + (p.url || "");
            if (p.open_mode === "window") a.target = "_blank";
        }
        if (p.icon) {
            var img = el("img", "plugin-icon me-3");
            img.src = base + p.icon;
            img.alt = "";
            img.width = 48;
            img.height = 48;
            a.appendChild(img);
        }
        a.appendChild(el("span", "plugin-name h5", p.name));
        a.appendChild(el("span", "plugin-version ms-2 small", p.version ? "v" + p.version : ""));
        a.appendChild(el("div", "plugin-developer small", p.developer));
        a.appendChild(el("div", "plugin-description", p.description));
        return a;
    }

    fetch("/v1/plugins", { cache: "no-store" })
        .then(function (r) { return r.json(); })
        .then(function (plugins) {
            apps.textContent = "";
            if (plugins.length === 0) {
                apps.appendChild(el("p", "text-center mt-5", "No plug-ins are installed."));
            }
            plugins.forEach(function (p) { apps.appendChild(card(p)); });
        })
        .catch(function () {
            apps.textContent = "";
            apps.appendChild(el("p", "text-center mt-5", "The plug-in list could not be loaded."));
        });
})();
