// The browser's preferred language tags, most preferred first.
export function GetBrowserLanguages() {
    return navigator.languages && navigator.languages.length ? navigator.languages : [navigator.language || "en-US"];
}
